using UnityEngine;

public class LiaoDaoRotation : MonoBehaviour {

        public int speed = 5000;
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        transform.Rotate(new Vector3(0, 0, 1), -speed*Time.deltaTime);
	}
}
