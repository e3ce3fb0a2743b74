// Stand-in for the AnimatorStateMachineUtil library: marks a method to call when the Animator enters a state, e.g. "Base.Fight".
using System;

namespace AnimatorStateMachineUtil
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class StateEnterMethodAttribute : Attribute
    {
        public StateEnterMethodAttribute(string state)
        {
            this.State = state;
        }

        public string State { get; private set; }
    }
}
