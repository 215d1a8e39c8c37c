/*
 * Switches the MasterAudio playlist when this object starts and plays a rollback playlist when it
 * is destroyed. Start first lets IsStores or IsResumeGames fill ChangeToPlaylist and
 * RollbackPlaylist, for the store or for a loaded save. It then plays ChangeToPlaylist. OnDestroy
 * plays RollbackPlaylist.
 */
using System;
using UnityEngine;
using DarkTonic.MasterAudio;
using Brivenex.AC.Manager;
using Brivenex.AC.Foundation;
namespace Brivenex.AC.Behaviour.Audio
{
    public class SwitchPlaylistBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Playlist played on Start; an empty value means no switch.
        /// </summary>
        public string ChangeToPlaylist;

        /// <summary>
        /// Playlist played when this object is destroyed; an empty value means none.
        /// </summary>
        public string RollbackPlaylist;
        public bool IsInStore = false;
        public bool IsResumeGame = false;
        // Use this for initialization
        void Start()
        {
            if (IsInStore)
            {
                IsStores();
            }
            // If both flags are set, IsResumeGames runs second and its values overwrite those from
            // IsStores.
            if (IsResumeGame)
            {
                IsResumeGames();
            }
            // This runs even after a helper above has already played the same name, so the chosen
            // playlist is requested again.
            if (!String.IsNullOrEmpty(ChangeToPlaylist))
            {
                MasterAudio.ChangePlaylistByName(ChangeToPlaylist);
            }
        }
        private void IsStores()
        {
            ChangeToPlaylist = "Store";
            // The scene group picks where to return after the store: 0 to 3 map to named
            // playlists, and every other value, including negatives, falls through to Church.
            if (SceneManager.Instance.CurrentGroup == 0)
            {
                RollbackPlaylist = "Garden";
            }
            else if (SceneManager.Instance.CurrentGroup == 1)
            {
                RollbackPlaylist = "Library";
            }
            else if (SceneManager.Instance.CurrentGroup == 2)
            {
                RollbackPlaylist = "Styx";
            }
            else if (SceneManager.Instance.CurrentGroup == 3)
            {
                RollbackPlaylist = "Pit";
            }
            else
            {
                RollbackPlaylist = "Church";
            }
            if (!String.IsNullOrEmpty(ChangeToPlaylist))
            {
                MasterAudio.ChangePlaylistByName(ChangeToPlaylist);
            }
        }
        /// <summary>
        /// 存档读取音乐效果
        /// </summary>
        public void IsResumeGames()
        {
            // A saved store level sets only the store playlist and leaves RollbackPlaylist as it
            // was.
            if (AutoSerializeManager.Instance.GetCurrentLevel() == "Store")
            {
                ChangeToPlaylist = "Store";
            }
            else {
                // Groups outside 0 to 4 leave both fields unchanged, so the inspector values stay
                // in effect.
                if (AutoSerializeManager.Instance.GetCurrentGroup() == 0)
                {
                    ChangeToPlaylist = "Garden";
                    RollbackPlaylist = "Garden";
                }
                else if (AutoSerializeManager.Instance.GetCurrentGroup() == 1)
                {
                    ChangeToPlaylist = "Library";
                    RollbackPlaylist = "Library";
                }
                else if (AutoSerializeManager.Instance.GetCurrentGroup() == 2)
                {
                    ChangeToPlaylist = "Styx";
                    RollbackPlaylist = "Styx";
                }
                else if (AutoSerializeManager.Instance.GetCurrentGroup() == 3)
                {
                    ChangeToPlaylist = "Pit";
                    RollbackPlaylist = "Pit";
                }
                else if (AutoSerializeManager.Instance.GetCurrentGroup() == 4)
                {
                    ChangeToPlaylist = "Church";
                    RollbackPlaylist = "Church";
                }
            }
            if (!String.IsNullOrEmpty(ChangeToPlaylist))
            {
                MasterAudio.ChangePlaylistByName(ChangeToPlaylist);
            }
        }

        void OnDestroy()
        {
            // Restores the background music; for example, after IsStores with group 0, leaving the
            // store switches to Garden.
            if (!String.IsNullOrEmpty(RollbackPlaylist))
            {
                MasterAudio.ChangePlaylistByName(RollbackPlaylist);
            }
        }
    }
}
