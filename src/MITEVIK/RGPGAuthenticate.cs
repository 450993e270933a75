/*
 * Activates Google Play Games as the Social platform on Start. On request it authenticates the
 * local user, copying the result into the shared isGPGSEnabled flag and the status text.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

namespace MITEVIK
{
    public class RGPGAuthenticate : MonoBehaviour
    {
        public bool isComplete;
        public Text debugText;

        void Start()
        {
            PlayGamesPlatform.Activate();
            PlayGamesPlatform.DebugLogEnabled = true;
            debugText.text = "we activated GPG and compiled it?";
        }

        public void attemptAuthorize()
        {
            debugText.text = "authorize attempt!";
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    debugText.text = "yaaaaaaas!";
                    // isComplete becomes true on either outcome, so it means the attempt finished,
                    // not that it succeeded.
                    this.isComplete = true;
                    MITEVIK.instance.isGPGSEnabled = true;
                }
                else
                {
                    debugText.text = "nooooooooo!";
                    this.isComplete = true;
                    MITEVIK.instance.isGPGSEnabled = false;
                }
            });
        }
    }
}
