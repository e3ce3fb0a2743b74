/*
 * Plain holder for a request result: a success flag, string data and an ExampleModel.
 */
using ValdaRix;
using UnityEngine;

public class ExampleRequestResponseModel
{
    public bool isSuccess;
    public string ExampleResultData;
    public ExampleModel ExampleResultModel;
}
