/*
 * Holds a list of TextAsset references assigned in the editor; it has no logic.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Behaviour.Other
{
    public class ReferenceText : MonoBehaviour
    {
        public List<TextAsset> TextAssets = new List<TextAsset>();
    }
}
