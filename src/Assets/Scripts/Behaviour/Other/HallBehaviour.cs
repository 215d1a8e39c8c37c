/*
 * On start, moves the scene's PlayerController to the world origin.
 */
using UnityEngine;

namespace Brivenex.AC.Behaviour.Other
{
    public class HallBehaviour : MonoBehaviour
    {
        // Use this for initialization
        private void Start()
        {
            FindObjectOfType<Brivenex.AC.Controller.PlayerController>().transform.position = Vector3.zero; 
        }
    }
}
