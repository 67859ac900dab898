/*
 * Runs a 3x3 picture puzzle minigame. One image, cut into nine sprites, is picked at random and
 * its pieces are dealt to the spots in shuffled order. The player swaps a selected spot with an
 * edge-adjacent one until every spot shows its own piece or the timer runs out. Either way it
 * shows a win or loss overlay, stores the result in SceneSharedData.LastMinigameResult and fades
 * to scene index 2.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ShuffleScript : MonoBehaviour
{
	[SerializeField]
	private GameObject[] spots;
	[SerializeField]
	private Image FadeImage;

	private SpriteRenderer[] spriteRenderers;

	[SerializeField]
	private Sprite[] sourceSprites;

	public Image GameOverImage;
	public Image GameOverStuff;
	public TextMeshProUGUI GameOverStuffText;
	public Image YouLost;
	public TextMeshProUGUI YouLostText;
	public Image YouWon;
	public TextMeshProUGUI YouWonText;

	/// <summary>
	/// sourceSprites is read as consecutive groups of this many sprites, one group per image.
	/// </summary>
	private int numberOfSpritesInImage = 9;
	/// <summary>
	/// The spot picked by the first click, or null when none is selected. neighbourIndices holds
	/// the indices highlighted as valid swap targets for it.
	/// </summary>
	private GameObject cachedObject;
	private List<int> neighbourIndices = new List<int>();
	public float timeLeft = 30f;
	private bool gameFinished = false;

	private Sprite[] chosenSprites;
	private int chosenImageIndex;


	public AudioSource backGround;
	private AudioSource woosh;

	// Use this for initialization
	void Start()
	{
		FadeImage.DOFade(0, SceneSharedData.ScreenTransitionFadeDuration);
		
		// Each step of TimeBuff adds or removes 10 s, so an underlying value of -1 leaves 20 s.
		timeLeft += 10 * (int)SceneSharedData.TimeBuff;
	    
		woosh = GetComponent<AudioSource>();
		
		spriteRenderers = new SpriteRenderer[spots.Length];
		for (int i = 0; i < spots.Count(); i++)
		{
			spriteRenderers[i] = spots[i].GetComponent<SpriteRenderer>();
		}

		// Integer division drops any leftover sprites, so 27 sprites give images 0 to 2. Next
		// excludes its upper bound.
		chosenImageIndex = SceneSharedData.Rand.Next(0, sourceSprites.Length / numberOfSpritesInImage);

		chosenSprites = new Sprite[numberOfSpritesInImage];
		for (int i = 0; i < chosenSprites.Length; i++)
		{
			chosenSprites[i] = sourceSprites[i + numberOfSpritesInImage * chosenImageIndex];
		}
		// Sorting 0 to 8 by random keys gives a permutation. Spot i gets piece shuffledInt[i], so
		// there can be at most nine spots.
		var shuffledInt = Enumerable.Range(0, numberOfSpritesInImage)
			.OrderBy(x => SceneSharedData.Rand.Next()).ToArray();
		for (int i = 0; i < spriteRenderers.Length; i++)
		{
			spriteRenderers[i].sprite = chosenSprites[shuffledInt[i]];

		}
		
	}
	// Update is called once per frame
	void Update()
	{
		// Checked every frame; only a game not yet finished is ended, so WaitFor starts once.
		if (timeLeft <= 0 && !gameFinished)
		{
			FinishGame(false);
		}
		if (!gameFinished)
		{
			timeLeft -= Time.deltaTime;
			timeLeft = Mathf.Max(timeLeft, 0);
		}

		if (Input.GetMouseButtonDown(0))
		{
			RaycastHit2D hit = Physics2D.GetRayIntersection(Camera.main.ScreenPointToRay(Input.mousePosition));

			if (hit && hit.collider.gameObject.tag == "Spot" && !gameFinished)
			{
				if (cachedObject != null)
				{
					// The last character of a spot's name is its index, 0 to 8. A click on a
					// non-neighbour, including the selected spot itself, is ignored and keeps the
					// selection.
					if (!neighbourIndices.Contains(int.Parse(hit.collider.gameObject.name.Substring(hit.collider.gameObject.name.Length - 1, 1))))
						return;
					Sprite hitSprite = hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite;
					hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite = cachedObject.GetComponent<SpriteRenderer>().sprite;
					woosh.Play();
					cachedObject.GetComponent<SpriteRenderer>().sprite = hitSprite;
					cachedObject.GetComponent<SpriteRenderer>().color = Color.white;
					foreach(int i in neighbourIndices)
					{
						// Spots are looked up by the names Spot0 to Spot8, so they must be named
						// that way.
						GameObject.Find("Spot" + i).GetComponent<SpriteRenderer>().color = Color.white;
					}
					cachedObject = null;
					neighbourIndices.Clear();
				}
				else
				{
					cachedObject = hit.collider.gameObject;
					cachedObject.GetComponent<SpriteRenderer>().color = new Color(1.0f, 0.8f, 0.8f, 1.0f);
					int objectIndex = int.Parse(cachedObject.name.Substring(cachedObject.name.Length - 1, 1));
					// Converts the index to a grid cell, so 5 gives row 1, column 2.
					int row = objectIndex / 3;
					int column = objectIndex % 3;
					// check horizontal neighbours
					for (int i = -1; i <= 2; i += 2)
					{
						// i takes only the values -1 and 1. Centre index 4 gives neighbours 3, 5,
						// 1 and 7, while corner 0 gives 1 and 3.
						int candidateCol = column + i;
						if (candidateCol >= 0 && candidateCol < 3)
						{
							int candidateIndex = row * 3 + candidateCol;
							GameObject.Find("Spot" + candidateIndex).GetComponent<SpriteRenderer>().color = new Color(0.8f, 1.0f, 0.8f, 1.0f);
							neighbourIndices.Add(candidateIndex);
						}
					}
					// check vertical neighbours
					for (int i = -1; i <= 2; i += 2)
					{
						int candidateRow = row + i;
						if (candidateRow >= 0 && candidateRow < 3)
						{
							int candidateIndex = candidateRow * 3 + column;
							GameObject.Find("Spot" + candidateIndex).GetComponent<SpriteRenderer>().color = new Color(0.8f, 1.0f, 0.8f, 1.0f);
							neighbourIndices.Add(candidateIndex);
						}
					}
				}
			}
		}

		if (!gameFinished && CheckIfCorrect())
			FinishGame(true);

	}

	/// <summary>
	/// Solved when spot i shows piece i of the chosen group. Sprites are compared by name, so the
	/// piece names must be distinct.
	/// </summary>
	private bool CheckIfCorrect()
	{
		for (int i = 0; i < spriteRenderers.Length; i++)
		{
			if (spriteRenderers[i].sprite.name != sourceSprites[i + numberOfSpritesInImage * chosenImageIndex].name)
				return false;
		}

		return true;

	}

	private void FinishGame(bool won)
	{
		// Stops the timer, the clicks and further checks, so FinishGame runs once per game.
		gameFinished = true;
		backGround.DOFade(0, 2);
		// A win waits 1 s before the overlay appears, a loss does not wait.
		StartCoroutine(WaitFor(won ? 1 : 0, won));
	}
	IEnumerator WaitFor(float seconds, bool won)
	{
		yield return new WaitForSeconds(seconds);
		GameOverImage.DOFade(0.8f, SceneSharedData.GameOverFadeDuration);
		GameOverStuff.DOFade(1, SceneSharedData.GameOverFadeDuration);
		GameOverStuffText.DOFade(1, SceneSharedData.GameOverFadeDuration);
		if (won)
		{
			YouWon.DOFade(1, SceneSharedData.GameOverFadeDuration);
			YouWonText.DOFade(1, SceneSharedData.GameOverFadeDuration);
		}
		else
		{
			YouLost.DOFade(1, SceneSharedData.GameOverFadeDuration);
			YouLostText.DOFade(1, SceneSharedData.GameOverFadeDuration);
		}

		// MainSceneScript.DoDamage reads this result.
		SceneSharedData.LastMinigameResult = won ? eMinigamePlayed.WON : eMinigamePlayed.LOST;
		yield return new WaitForSeconds(2f);
		FadeImage.DOFade(1, SceneSharedData.ScreenTransitionFadeDuration);
		yield return new WaitForSeconds(SceneSharedData.ScreenTransitionFadeDuration);
		SceneManager.LoadScene(2);
	}
}
