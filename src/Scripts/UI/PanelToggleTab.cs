/*
 * Forwards this object's enable and disable callbacks to UnityEvents assigned in the inspector, so
 * other components can react whenever this tab is shown or hidden.
 */
using UnityEngine;

using UnityEngine.Events;

namespace LanleVik.UI
{
    public class PanelToggleTab : MonoBehaviour
    {

        [System.Serializable]
        class OnEnableEvent : UnityEvent { }
        [SerializeField]
        OnEnableEvent OnEnableEvt = new OnEnableEvent();
        [System.Serializable]        
        class OnDisableEvent : UnityEvent { }
        [SerializeField]
        OnDisableEvent OnDisableEvt = new OnDisableEvent();


        private void OnEnable() {
            OnEnableEvt?.Invoke();
        }

        private void OnDisable() {
            OnDisableEvt?.Invoke();
        }
    }
}
