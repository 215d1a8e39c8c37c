/*
 * Breaks a jar when a player or enemy bullet hits it. It then either re-releases the notes the jar
 * had absorbed or, if the jar was full, casts a magic attack on the sea boss. The break runs as a
 * coroutine: it raises OnBreakUpJared, sets IsBreakUp so AbsorbNotesBehaviour stops accepting
 * notes, shortens the shared ReleaseColorNotesBehaviour interval, and hides the jar with its
 * colliders off. Later it restores the jar and zeroes the absorbed count. A full jar raises
 * OnMagicToBossed, which this component handles itself in GenerateMagic.
 */
using System.Collections;
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Boss;
using Brivenex.AC.Data;
using UnityEngine;
using System;

namespace Brivenex.AC.Behaviour.Boss.Sea
{
    public class JarBreakUpBehaviour : MonoBehaviour
    {
        private const string _bulletName = "Bullet";
        private bool _isBreakUp;
        private ReleaseColorNotesBehaviour _releaseColorNotesBehaviour;
        public GameObject AgainReleaseNotes;
        public GameObject DestoyJarPrefab;
        public event EventHandler OnBreakUpJared;
        public event EventHandler OnMagicToBossed;

        public float ReleseTimeRate = 0.9f;
        public float WaitForAgainReleaseTime = 1f;
        public float MagicAttack = 5f;


        public bool IsBreakUp
        {
            get { return _isBreakUp; }
            set { _isBreakUp = value; }
        }

        private AbsorbNotesBehaviour _absorbNotesBehaviour;
        private ColorJarBehaviour _colorJarBehaviour;
        private Collider[] _colloderSet;
        private SpriteRenderer _spriteRenderer;
        private SeaController _seaController;

        // Use this for initialization
        void Start()
        {
            _releaseColorNotesBehaviour = FindObjectOfType<ReleaseColorNotesBehaviour>();
            _absorbNotesBehaviour = GetComponentInChildren<AbsorbNotesBehaviour>();
            _colorJarBehaviour = GetComponent<ColorJarBehaviour>();
            _colloderSet = GetComponents<Collider>();
            _spriteRenderer = GetComponent<SpriteRenderer>();
            _seaController = FindObjectOfType<SeaController>();
            // GenerateMagic is reached only through this handler, so any other subscriber to
            // OnMagicToBossed runs alongside the damage.
            OnMagicToBossed += (s, t) =>
            {
                GenerateMagic();
            };
        }

        private void OnTriggerEnter(Collider other)
        {
            // Colliders with the jar's own tag are ignored, as are Player-tagged colliders on
            // layer 17 and Enemy-tagged colliders on layer 14.
            if (other.tag.Equals(this.tag))
            {
                return;
            }
            if (other.gameObject.tag.Equals("Player") && other.gameObject.layer.Equals(17))
                return;
            if (other.gameObject.tag.Equals("Enemy") && other.gameObject.layer.Equals(14))
            {
                return;
            }

            // StartCoroutine runs the body up to its first yield at once, so IsBreakUp is already
            // true when a second bullet arrives, and only one break runs at a time.
            if ((string.Format(other.gameObject.tag, new object[0]).Equals("PlayerBullet") || string.Format(other.gameObject.tag, new object[0]).Equals("EnemyBullet"))
            && !IsBreakUp)
            {
                StartCoroutine(WaitForAgainReleaseCortoutine());
            }
        }
        private IEnumerator WaitForAgainReleaseCortoutine()
        {
            OnBreakUpJaredEvent();
            IsBreakUp = true;

            if (_releaseColorNotesBehaviour != null)
            {
                // Each break multiplies the release interval by ReleseTimeRate, and the setter
                // clamps the result at LitmitReleaseTime. Starting from 2 s at 0.9, the interval
                // is about 0.508 s after 13 breaks and held at 0.5 from the 14th.
                _releaseColorNotesBehaviour.ReleaseNotesTime *= ReleseTimeRate;
            }
            if (_colloderSet != null)
            {
                foreach (var c in _colloderSet)
                {
                    c.enabled = false;
                }
            }
            if (_colorJarBehaviour != null)
            {
                // The break effect is chosen by the jar's color and overrides any Inspector value;
                // a missing resource leaves it null, and no effect is spawned.
                DestoyJarPrefab = Resources.Load(string.Format("Prefabs/Boss/Sea/JarBao/JarBao_{0}", _colorJarBehaviour.ColorNotesType)) as GameObject;
            }
            if (DestoyJarPrefab)
            {
                var destoryJarPrefab = Instantiate(DestoyJarPrefab, transform.position, Quaternion.identity) as GameObject;
                Destroy(destoryJarPrefab, 1f);
            }
            if (_spriteRenderer != null)
            {
                _spriteRenderer.enabled = false;
            }
            yield return new WaitForSeconds(WaitForAgainReleaseTime);
            if (_spriteRenderer != null)
            {
                _spriteRenderer.enabled = true;
            }
            if (_absorbNotesBehaviour != null)
            {
                // The count can sit one past the limit, so >= treats both cases as full.
                if (_absorbNotesBehaviour.CollectNotesCount >= _absorbNotesBehaviour.MaxLimitNotesCount)
                {
                    OnMagicToBossedEvent();
                }
                else
                {
                    if (_colorJarBehaviour != null)
                    {
                        // Absorbed notes come back one per 0.15 s, so 4 notes add 0.6 s before the
                        // final 1.5 s wait.
                        for (int i = 0; i < _absorbNotesBehaviour.CollectNotesCount; i++)
                        {
                            yield return new WaitForSeconds(0.15f);
                            // This writes the type on the referenced object, so every later spawn
                            // from it inherits the type. The type only survives if that object's
                            // IsRandomNotes is false, because its Start otherwise rerolls the
                            // color.
                            AgainReleaseNotes.GetComponent<ColorNotesBehaviour>().ColorNotesType = _colorJarBehaviour.ColorNotesType;
                            var obj = Instantiate(AgainReleaseNotes, transform.position, Quaternion.identity) as GameObject;
                            obj.transform.position = new Vector3(transform.position.x, transform.position.y, -0.2f);
                        }
                    }
                }
            }

            yield return new WaitForSeconds(1.5f);
            IsBreakUp = false;
            if (_colloderSet != null)
            {
                foreach (var c in _colloderSet)
                {
                    c.enabled = true;
                }
            }

            // The count is reset last, after it has been used to re-release the notes.
            _absorbNotesBehaviour.CollectNotesCount = 0;
        }

        private void GenerateMagic()
        {
            var gameObject = Resources.Load(string.Format("Prefabs/Boss/Sea/FourMagic/Magic_{0}", _colorJarBehaviour.ColorNotesType)) as GameObject;
            if (gameObject && _seaController)
            {
                var obj = Instantiate(gameObject, _seaController.transform.position + new Vector3(0,-1.3f,0), Quaternion.identity) as GameObject;
                // Damage is applied straight to the boss object whenever both the magic prefab and
                // the SeaController are found; the spawned magic is only a visual, removed after 2
                // s.
                DamageData.ApplyDamage(_seaController.gameObject, null, MagicAttack, new DamageTypeSpecial(), default(Vector3), default(Vector3), null, default(Vector3));
                Destroy(obj,2f);
            }
        }

        private void OnBreakUpJaredEvent()
        {
            if (OnBreakUpJared != null)
            {
                OnBreakUpJared(gameObject, System.EventArgs.Empty);
            }
        }
        private void OnMagicToBossedEvent()
        {
            if (OnMagicToBossed != null)
            {
                OnMagicToBossed(gameObject, System.EventArgs.Empty);
            }
        }
    }
}
