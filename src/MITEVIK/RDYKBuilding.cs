/*
 * Shows the did-you-know building only once its tutorial flag is set. It plays the Available or
 * Unavailable animator state depending on whether the next availability time has passed, and
 * disables the button when unavailable.
 */
using System;
using UnityEngine;

namespace MITEVIK
{
    public class RDYKBuilding : RBuilding
    {
        #region Inspector

        public Animator anim;
        public RMonoButton button;

        #endregion

        #region Unity

        void Start()
        {
            if (MITEVIK.instance == null)
            {
                MITEVIK.createInstance();
            }

            if (!MITEVIK.instance.data.NOTisFirstDYKTutorial)
            {
                // Deactivating here does not end Start, so the animator state below is still set.
                gameObject.SetActive(false);
            }

            // See if DYK is available
            if (MITEVIK.instance.data.nextDYKAvailable.CompareTo(System.DateTime.Now) <= 0)
            {
                // Available
                setDYKAvailable();
            }
            else
            {
                // N.A.
                setDYKUnavailable();
            }
        }

        #endregion

        #region Functions

        void setDYKAvailable()
        {
            anim.Play("Available");
        }

        void setDYKUnavailable()
        {
            anim.Play("Unavailable");
            button.enabled = false;
        }

        #endregion
    }
}
