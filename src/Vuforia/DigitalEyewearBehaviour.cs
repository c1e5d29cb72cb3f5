/*
 * Gives static access to the scene's DigitalEyewearBehaviour, searching the scene only when the
 * cached reference is null.
 */
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// Digital eyewear behaviour with lazy access to the instance in the scene.
    /// </summary>
    public class DigitalEyewearBehaviour : DigitalEyewearAbstractBehaviour
    {
        #region PUBLIC_PROPERTIES

        /// <summary>
        /// Singleton instance
        /// </summary>
        public static DigitalEyewearBehaviour Instance
        {
            get
            {
                // Unity's null test is also true for a destroyed object, so a destroyed cache
                // triggers a new search; when none is found, null is returned and the next call
                // searches again.
                if (DigitalEyewearBehaviour.mDigitalEyewearBehaviour == null)
                {
                    mDigitalEyewearBehaviour = (DigitalEyewearBehaviour)FindObjectOfType(typeof(DigitalEyewearBehaviour));
                }
                
                return DigitalEyewearBehaviour.mDigitalEyewearBehaviour;
            }
        }

        #endregion // PUBLIC_PROPERTIES

        #region PRIVATE_VARIABLES

        private static DigitalEyewearBehaviour mDigitalEyewearBehaviour = null;

        #endregion // PRIVATE_VARIABLES
    }
}
