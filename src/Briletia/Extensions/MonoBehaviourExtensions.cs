/*
 * Runs an action once after a yield instruction completes, by starting a coroutine on the given
 * behaviour; a null action starts no coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Briletia.Extensions {
    public static class MonoBehaviourExtensions {
        public static void DoAfter(this MonoBehaviour mono, YieldInstruction waitFor, Action action) {
            if (action == null) return;
            mono.StartCoroutine(DoAfterRoutine(waitFor, action));
        }


        private static IEnumerator DoAfterRoutine(YieldInstruction waitFor, Action action) {
            yield return waitFor;
            action.Invoke();
        }

    }
}
