// Stand-in for the AnimatorStateMachineUtil library: sits next to an Animator and calls the [StateEnterMethod] methods of the components on its GameObject when their state is entered.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace AnimatorStateMachineUtil
{
    public class AnimatorStateMachineUtil : MonoBehaviour
    {
        private Animator animator;
        private Dictionary<int, List<KeyValuePair<Component, MethodInfo>>> enterMethods;
        private int lastStateHash;

        private void Awake()
        {
            this.animator = this.GetComponent<Animator>();
            this.enterMethods = new Dictionary<int, List<KeyValuePair<Component, MethodInfo>>>();
            foreach (Component component in this.GetComponents<Component>())
            {
                foreach (MethodInfo method in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    foreach (StateEnterMethodAttribute attribute in method.GetCustomAttributes<StateEnterMethodAttribute>())
                    {
                        int hash = Animator.StringToHash(attribute.State);
                        if (!this.enterMethods.ContainsKey(hash))
                        {
                            this.enterMethods[hash] = new List<KeyValuePair<Component, MethodInfo>>();
                        }

                        this.enterMethods[hash].Add(new KeyValuePair<Component, MethodInfo>(component, method));
                    }
                }
            }
        }

        private void Update()
        {
            int stateHash = this.animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
            if (stateHash == this.lastStateHash)
            {
                return;
            }

            this.lastStateHash = stateHash;
            List<KeyValuePair<Component, MethodInfo>> methods;
            if (this.enterMethods.TryGetValue(stateHash, out methods))
            {
                foreach (KeyValuePair<Component, MethodInfo> entry in methods)
                {
                    entry.Value.Invoke(entry.Key, null);
                }
            }
        }
    }
}
