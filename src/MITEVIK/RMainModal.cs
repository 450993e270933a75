/*
 * Stores a method name and, on click, runs that method of this component through Invoke with no
 * delay.
 */
using UnityEngine;

namespace MITEVIK {
    public class RMainModal : MonoBehaviour {
        protected delegate void onClicked();
        public string currentFunction;

        public void assignClickFunction(string tFunctionName) {
            currentFunction = tFunctionName;
        }

        // Called on click by UnityEvent
        public virtual void clicky() {
            Invoke(currentFunction, 0);
        }
    }
}
