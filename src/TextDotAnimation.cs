/*
 * Appends dots to the text's starting string every half second, cycling through one, two and three
 * dots and then none.
 */
using System;
using System.Collections;
using UnityEngine;
using TMPro;

[RequireComponent(typeof(TextMeshPro))]
public class TextDotAnimation : MonoBehaviour
{
	#region Fields	
	private TextMeshPro text;
	private string textValue;
	#endregion

	#region Methods
	private void Start(){
		text = GetComponent<TextMeshPro>();
		textValue = text.text;

		StartCoroutine(AnimateDots());
	}

	private IEnumerator AnimateDots(){
		var dots = string.Empty;

		while(gameObject.activeSelf){
			dots += ".";

			// A fourth dot resets the string to empty, so the cycle has four steps.
			if(dots.Equals("....")){
				dots = string.Empty;
			}

			text.text = textValue + dots;

			yield return new WaitForSeconds(0.5f);
		}
	}
	#endregion
}
