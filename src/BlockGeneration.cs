using UnityEngine;
using UnionAssets.FLE;
using System;


// this class generates the physics attributes and animations of the blocks across the levels.
// blocks have their own rigid body and static mesh collider

public class BlockGeneration : MonoBehaviour {
	/// <summary>
	/// Every block overwrites this static, so it only refers to the last block that ran Awake.
	/// </summary>
	public static BlockGeneration instance;

	private Level level;								// type of level
	private Transform myTransform;						// local transform
	private Vector3 newPosition;						// store new position

	public float maxHeight = 2;							// maximum height (y) of the block
	public float minHeight = 0;							// minimum height (y) of the block

	private bool		moveUp = false;
	
	private Level activeLevel;

	void Awake(){
		instance = this;   							 			// get this class
		myTransform = transform;									// cache local transform

		newPosition.x = myTransform.position.x;						// generate random position in the given range
		newPosition.y = UnityEngine.Random.Range(minHeight, maxHeight);			
		newPosition.z = myTransform.position.z;

		// A step of 1 unit toward a target with the same X and Z only moves in Y, so a drawn
		// height up to 1 unit away is reached in full; one further away stops 1 unit short.
		myTransform.position = Vector3.MoveTowards(myTransform.position, newPosition, 1);	// move block using MoveTowards function
	}
	
	public void setNewPosition(){
		myTransform = transform;									// set beginning and end translation
		newPosition.x = myTransform.position.x;						// generate random height in the range
		newPosition.y = UnityEngine.Random.Range(minHeight, maxHeight);
						
	myTransform.position = Vector3.MoveTowards(myTransform.position, newPosition, 1);	// move block
	}

	/// <summary>
	/// Level Two and Three bounce the block between minHeight and maxHeight at 1 and 2 units per
	/// second; at Level One it stays still.
	/// </summary>
	void FixedUpdate(){												// there are Level2 and Level3 movements translating blocks up and down each side of the altitude
		if(activeLevel == Level.Two){
			// Heights can overshoot by one step before moveUp flips, e.g. up to 0.04 above
			// maxHeight at Level Three with a 0.02 s step.
			if(myTransform.position.y < maxHeight  && moveUp){
				myTransform.Translate(Vector3.up * 1 * Time.deltaTime, Space.World);
			}
			
			if(myTransform.position.y >= maxHeight && moveUp){
				moveUp = false;
			}
			
			if(myTransform.position.y > minHeight && !moveUp){
				myTransform.Translate(Vector3.down * 1 * Time.deltaTime, Space.World);
			}
			
			if(myTransform.position.y <= minHeight && !moveUp){
				moveUp = true;
			}
		}

		if(activeLevel == Level.Three){
			if(myTransform.position.y < maxHeight  && moveUp){
				myTransform.Translate(Vector3.up * 2 * Time.deltaTime, Space.World);
			}
			
			if(myTransform.position.y >= maxHeight && moveUp){
				moveUp = false;
			}
			
			if(myTransform.position.y > minHeight && !moveUp){
				myTransform.Translate(Vector3.down * 2 * Time.deltaTime, Space.World);
			}
			
			if(myTransform.position.y <= minHeight && !moveUp){
				moveUp = true;
			}
		}
	}

	/// <summary>
	/// Every case is empty; only activeLevel changes what happens.
	/// </summary>
	public void LevelSetting(Level level){
		switch (level){
		case Level.One : 
			
			break;
			
		case Level.Two :
			
			break;
			
		case Level.Three:
			
			break;
		}
		activeLevel = level;
	}

}
