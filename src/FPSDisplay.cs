/*
 * Smooths frame time by moving ten percent toward each frame's delta.
 */
using UnityEngine;
 
public class FPSDisplay : MonoBehaviour{
	#region Fields
	float deltaTime = 0.0f;
	#endregion

	#region Methods	 
	void Update(){
    	deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}
	#endregion
}
