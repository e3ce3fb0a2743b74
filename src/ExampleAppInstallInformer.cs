/*
 * Binds AppInstallInformer to the Example user, user-data and game-model types, adding nothing.
 */
using ValdaRix;
using UnityEngine;

public class ExampleAppInstallInformer : AppInstallInformer<ExampleObvador, ExampleObvadorUser, ExampleGameDataModel, ExampleObvadorUserData>{}
