/*
 * Loads the scene at build index 1 when the Button on this object is clicked; a Button must be
 * present at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
public class SceneSwitch : MonoBehaviour {
    
	void Start () {
		GetComponent<Button>().onClick.AddListener(SwitchScene);
	}
	
	private void SwitchScene()
	{
		SceneManager.LoadScene(1);
	}
}
