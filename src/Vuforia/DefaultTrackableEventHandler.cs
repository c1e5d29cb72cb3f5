/*
 * Shows or hides everything under this object as the TrackableBehaviour on the same GameObject
 * reports tracking changes, and passes each change to the Viwe singleton by trackable name. Start
 * registers this handler with that TrackableBehaviour. OnTrackableStateChanged then sends
 * detected, tracked and extended-tracked states to OnTrackingFound and every other state to
 * OnTrackingLost.
 */
using UnityEngine;

namespace Vuforia
{
    public class DefaultTrackableEventHandler : MonoBehaviour,
                                                ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES

        /// <summary>
        /// Set once in Start and null when the GameObject has no TrackableBehaviour, in which case
        /// Start does not register this handler.
        /// </summary>
        private TrackableBehaviour mTrackableBehaviour;
      

        #endregion // PRIVATE_MEMBER_VARIABLES


        
        #region UNTIY_MONOBEHAVIOUR_METHODS
    
        void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            // Unity's object-to-bool test is false for a missing or destroyed component, so
            // registration is skipped in that case.
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
      

        }

        #endregion // UNTIY_MONOBEHAVIOUR_METHODS



        #region PUBLIC_METHODS

        /// <summary>
        /// Implementation of the ITrackableEventHandler function called when the
        /// tracking state changes.
        /// </summary>
        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            // Only newStatus decides the branch; previousStatus is ignored, and any status other
            // than these three counts as lost.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED ||
                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
            {
                OnTrackingFound();
            }
            else
            {
                OnTrackingLost();
            }
        }

        #endregion // PUBLIC_METHODS



        #region PRIVATE_METHODS


        private void OnTrackingFound()
        {
            // Passing true also collects components on inactive children, along with this object's
            // own, so all content under the target is toggled.
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

            // Enable rendering:
            foreach (Renderer component in rendererComponents)
                component.enabled = true;

            // Enable colliders:
            foreach (Collider component in colliderComponents)
            {
                component.enabled = true;
            }

            // Viwe is called after the components are enabled, so its handler runs with the
            // content already visible.
            MonoSingleton<Viwe>.instance.OnTrackingFound(mTrackableBehaviour.TrackableName);
            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
        }


        private void OnTrackingLost()
        {
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

            // Disable rendering:
            foreach (Renderer component in rendererComponents)
                component.enabled = false;

            // Disable colliders:
            foreach (Collider component in colliderComponents)
                component.enabled = false;

            // Same order as OnTrackingFound: the components are disabled first, then Viwe is given
            // the name of the lost trackable.
            MonoSingleton<Viwe>.instance.OnTrackingLost(mTrackableBehaviour.TrackableName);
            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
        }

        #endregion 
    }
}
