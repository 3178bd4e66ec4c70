using UnityEngine;

public class Spin : MonoBehaviour
{
	// Update is called once per frame
	public void Update()
	{
		transform.Rotate(0f, rotationSpeed * Time.deltaTime, 0f);
	}

	public float rotationSpeed;
}
