/*
 * Once the first frame has finished, loads the scene at build index 1 asynchronously, replacing
 * the open scenes, and logs how long the load took.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class LoadingScript : MonoBehaviour {

	void Start () {
		StartCoroutine(LoadAsyncScene());
	}

	IEnumerator LoadAsyncScene()
	{
		yield return new WaitForEndOfFrame();

		float startTime = Time.time;

		AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(1, LoadSceneMode.Single);

		while (!asyncLoad.isDone)
		{
			yield return null;
		}

		Debug.Log("Load scene time: " + (Time.time - startTime));
	}
}
