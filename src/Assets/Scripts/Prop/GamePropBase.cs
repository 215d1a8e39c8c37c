/*
 * Serializable base for each prop's data: it holds the shared descriptive and state fields and
 * defines the hooks that subclasses override. CanDo and Do return true by default, while PreDo,
 * Undo and serDo do nothing, so a subclass replaces only the steps it needs. LoadCompeleted spawns
 * a loaded GameObject at the player's position. Unlock clears the lock flag and persists the lock
 * state through GamePropsManager.
 */
using System;
using Brivenex.AC.Controller;
using Brivenex.AC.Manager;
using UnityEngine;

namespace Brivenex.AC.Prop
{

    [System.Serializable]
    public class GamePropBase
    {
        /// <summary>
        /// These initial values are the serialized defaults for any prop data object that does not
        /// set its own.
        /// </summary>
        [SerializeField] private string _prefabPath = "Prefabs/Props/Foundation/GameProps";

        [SerializeField] private string _desc;

        [SerializeField] private string _name;

        [SerializeField] private string _description;

        [SerializeField] private int _type = 2;

        [SerializeField] private string _textureId;

        [SerializeField] private float _duration;

        [SerializeField]
        private bool bLocked;

        [SerializeField]
        private bool bRepeat;

        [SerializeField]
        private bool bGenerated;

        [SerializeField]
        private int _worth = 1;

        public GamePropBase() { }

        public bool Locked
        {
            get { return bLocked; }
            set { bLocked = value; }
        }
        public bool Repeat
        {
            get { return bRepeat; }
            set { bRepeat = value; }
        }
        public bool Generated
        {
            get { return bGenerated; }
            set { bGenerated = value; }
        }
        public float Duration
        {
            get { return _duration; }
            set { _duration = value; }
        }

        public string PrefabPath
        {
            get { return _prefabPath; }
            set { _prefabPath = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public int Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string TextureId
        {
            get { return _textureId; }
            set { _textureId = value; }
        }

        public int Worth
        {
            get { return _worth; }
            set { _worth = value; }
        }

        public override string ToString()
        {
            // Empty names are mapped to null, so a prop without a name has a null string form
            // rather than an empty one.
            return (string.IsNullOrEmpty(Name)) ? null : Name;
        }

        public virtual void PreDo()
        {

        }

        public virtual bool CanDo()
        {
            return true;
        }

        public virtual bool Do()
        {
            // The props in this code call base.Do first and apply their effect only when it
            // returns true.
            return true;
        }

        public virtual void Undo()
        {
        }

        public virtual void serDo()
        {
        }

        protected virtual void LoadCompeleted(object sender, System.EventArgs arg)
        {
            // The sender, not the event arguments, carries the loaded object, and anything that is
            // not a GameObject is ignored.
            GameObject result = sender as GameObject;

            if (result == null)
            {
                return;
            }

            PlayerController player = UnityEngine.Object.FindObjectOfType<PlayerController>();
            if (player != null)
            {
                // The copy is placed at the player's position without being parented to the
                // player, so it does not follow the player.
                UnityEngine.Object.Instantiate(result, player.transform.position, Quaternion.identity);
            }

        }

        public virtual void Unlock()
        {
            // Writing only when the flag actually changes avoids rewriting the lock JSON for props
            // that are already unlocked.
            if (Locked)
            {
                Locked = false;
                GamePropsManager.Instance.WritePropLockJson();
            }
        }
    }
}
