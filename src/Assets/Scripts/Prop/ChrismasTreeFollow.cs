/*
 * Drops a random pickup at this object's position every _TimeDropProp seconds and registers the
 * object with DontDestroyManager. The coroutine restarts itself after each drop instead of
 * looping, so the chain ends when the object is deactivated or destroyed.
 */
using UnityEngine;
using System.Collections;
using Brivenex.AC.Manager;
using Brivenex.AC.Common;

namespace Brivenex.AC.Prop
{
    public class ChrismasTreeFollow : MonoBehaviour
    {
        [SerializeField]
        float _TimeDropProp = 3;

        // Use this for initialization
        void Start()
        {
            DontDestroyManager.Instance.Add(gameObject);
            StartCoroutine(CheckTimeDropProp());
        }

        IEnumerator CheckTimeDropProp ()
        {
            yield return new WaitForSeconds(_TimeDropProp);
            DropProp();
            StartCoroutine(CheckTimeDropProp());
        }

        void DropProp ()
        {
            // A whole-number roll of 0 to 99 is split into five bands of 20: gold key, silver key,
            // HP soul of 10, MP soul of 5, and zero-bomb data at index 0, each at 20%.
            int random = Random.Range(0, 100);
            if (random < 20)
            {
                GameFactory.CreateKey(transform.position, KeyType.Gold);
            }
            else if (random < 40)
            {
                GameFactory.CreateKey(transform.position, KeyType.Silver);
            }
            else if (random < 60)
            {
                GameFactory.CreateSoul(transform.position, SoulType.HP, 10);
            }
            else if (random < 80)
            {
                GameFactory.CreateSoul(transform.position, SoulType.MP, 5);
            }
            else
            {
                GameFactory.CreateGameProps(transform.position, GamePropsManager.Instance.GetZeroBombData(0));
            }
        }
    }
}
