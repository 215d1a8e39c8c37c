/*
 * Destroys a note when a PlayerBullet hits it and spawns an explosion chosen by the note's
 * ColorNotesType, loaded from "Prefabs/Boss/Sea/Expolde/Bao_<color>" and removed after 1 s. Enemy
 * bullets, colliders with the same tag and Player-tagged colliders on layer 17 pass through.
 */
using UnityEngine;

namespace Brivenex.AC.Behaviour.Boss.Sea
{
    public class NotesDestoryBehaviour : MonoBehaviour
    {
        private const string _bulletName = "Bullet";
        public GameObject DestoryPrefabs;

        private ColorNotesBehaviour _colorNotesBehaviour;

        // Use this for initialization
        void Start()
        {

            _colorNotesBehaviour = GetComponent<ColorNotesBehaviour>();
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.tag.Equals(this.tag))
            {
                return;
            }
            if (other.gameObject.tag.Equals("Player") && other.gameObject.layer.Equals(17))
                return;
            if (string.Format(other.gameObject.tag, new object[0]).Equals("PlayerBullet"))
            {
                // Destroy is deferred to the end of the frame, so the lines below still run and
                // can read this note's position and color.
                Destroy(gameObject);

                if (_colorNotesBehaviour != null)
                {
                    DestoryPrefabs = Resources.Load(string.Format("Prefabs/Boss/Sea/Expolde/Bao_{0}", _colorNotesBehaviour.ColorNotesType)) as GameObject;

                }
                if (DestoryPrefabs)
                {
                    var destoryPre = Instantiate(DestoryPrefabs, transform.position, Quaternion.identity) as GameObject;

                    Destroy(destoryPre, 1f);
                }

                Destroy(gameObject, 0.5f);
               
            }
        }
    }
}
