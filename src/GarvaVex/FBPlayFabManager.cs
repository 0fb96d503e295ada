/*
 * Holds references and dialog text for the leaderboard and invite panels; every public method has
 * an empty body, so calls such as UpdateScore from the results screen do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GarvaVex
{
    public class FBPlayFabManager : MonoBehaviour
    {
        private const string inviteDialogMsg = "Let's Play this Amazing Game!", inviteDialogTitle = "Zombie Curse 1";
        public ToggleState tglStateSlctAll;
        string _message;
        public Transform leaderParent, inviteParent;
        public GameObject loaderLeaderboard, loaderInvite;
        public Sprite[] stateSprites;
        public Sprite dummyPic;
        public Button btnSlctAll;
        public void InitNLogin()
        {

        }

        //Leaderboard Start

        public void ShowLeaderboard()
        {

        }

        /// <summary>
        /// Called with a new best distance; with the empty body that score is only kept in
        /// PlayerPrefs.
        /// </summary>
        public void UpdateScore(int v)
        {

        }

        //Leaderboard End
        //Invites Start
        public void ShowInvite()
        {

        }

        public void ChangeToggleState(ToggleState state)
        {

        }

        public void TglSelectAllClickHandler()
        {

        }

        //Invites End
    }

}
