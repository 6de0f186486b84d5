using UnityEngine;

public class CameraFollow : MonoBehaviour {
	private bool m_2D = false;               			// Keep orthographic OFF

	private Transform myTransform;						// camera Transform
	private Vector3 newPosition ;						// camera transform variation
	public Transform playerTransform;					// get player transform

	void Awake () {
		// Follows m_2D, which starts false, so the camera starts in perspective.
		if(!m_2D){camera.orthographic = false;}			// orthographic camera

		if(m_2D){camera.orthographic = true;}			// orthographic camera

		myTransform = transform;						// cache transforms

		newPosition = new Vector3();					// set new position for camera

		// Sets the follow target to 2 left of, 1 above and 10 in front of the player as they stand
		// at load; afterwards only Y is updated.
		newPosition.x = playerTransform.position.x - 2;    // set camera transform based on position of player
		newPosition.y = playerTransform.position.y + 1;
		newPosition.z = playerTransform.position.z - 10;

	}

	void FixedUpdate () {
		// change camera from orthographic to perspective pressing 2 5 and d keys at the same time
		if(Input.GetKeyDown(KeyCode.Alpha2)){
			// All three keys must go down in the same physics step for the nested checks to pass.
			if(Input.GetKeyDown(KeyCode.Alpha5)){
				if(Input.GetKeyDown(KeyCode.D)){
					m_2D = !m_2D;
					if(!m_2D){camera.orthographic = false;}

					if(m_2D){camera.orthographic = true;}
				}
			}
		}



		if(playerTransform != null){
			// set camera movement based on altitude y so the bee does not go off screen at any time ^_^'
			if(playerTransform.position.y - 1.0f > newPosition.y){
				newPosition.y = playerTransform.position.y;
			}
			
			if(playerTransform.position.y +1.0f < newPosition.y){
				newPosition.y = playerTransform.position.y;
			}
			
			// set different SIZES per altitude
			if(playerTransform.position.y > 0.0f){
				if(playerTransform.position.y < 10.0f){
					UnityEngine.Camera.main.orthographicSize = Mathf.Lerp(UnityEngine.Camera.main.orthographicSize,5.0f,5.0f * Time.deltaTime);
				}
			}
			
			if(playerTransform.position.y > 10.0f){
				if(playerTransform.position.y < 20.0f){
					UnityEngine.Camera.main.orthographicSize = Mathf.Lerp(UnityEngine.Camera.main.orthographicSize,7.5f,5.0f * Time.deltaTime);
				}
			}

			if(playerTransform.position.y > 20.0f){
				UnityEngine.Camera.main.orthographicSize = Mathf.Lerp(UnityEngine.Camera.main.orthographicSize,10.0f,5.0f * Time.deltaTime);
			}
			
			
			
			myTransform.position = Vector3.Lerp(myTransform.position, newPosition, 5f * Time.deltaTime);  // control camera like the bee altitude
			// if perspective camera
			if(!m_2D){transform.LookAt(new Vector3(playerTransform.position.x + 1, playerTransform.position.y, playerTransform.position.z));}  // assign perspective camera transform.
		
		
		
		
		}
	}
}
