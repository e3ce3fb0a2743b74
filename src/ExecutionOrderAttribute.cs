/*
 * Attribute carrying one integer order value, set once at construction.
 */
using System;

public class ExecutionOrderAttribute: Attribute
{
    public readonly int order;

    public ExecutionOrderAttribute(int order)
    {
        this.order = order;
    }
}
