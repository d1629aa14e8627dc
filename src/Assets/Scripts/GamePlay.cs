using UnityEngine;

// The SceneCamera's component: whether the game-play menu stops the game. Escape opens the menu.
[System.Serializable]
public class GamePlay : MonoBehaviour
{
	public bool StopGame;

	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			MenuItem resume = GameObject.Find("ResumeGame").GetComponent<MenuItem>();
			resume.StartCoroutine(resume.ShowHideGamePlayMenu(true));
		}
	}
}
