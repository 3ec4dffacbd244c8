/*
 * Loading screen. Start shows a random character sprite with its localized description, which
 * needs at least one data entry. After two seconds it sets GameManager's CurrentLevelId to the
 * static sceneToLoad and loads that scene asynchronously, yielding each frame until the load is
 * done.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingManager : MonoBehaviour
	{
		/// <summary>
		/// Must be set before this scene starts.
		/// </summary>
		public static int sceneToLoad;
		
		[SerializeField]
		private Image imageCharacter;
		[SerializeField]
		public Text textDescription;

		public loadingData[] data;
		void Start ()// เรียกใ้หครั้งเดียวตอนเริ่ม
		{
				SwitchLoadingImages ();
				StartCoroutine( DisplayLoadingBar ());
		}

		void SwitchLoadingImages()
		{
				int chosenImage = Random.Range (0, data.Length);
				imageCharacter.sprite = data[chosenImage].imageCharacter;
				textDescription.text = I2.Loc.ScriptLocalization.Get( data [chosenImage].textDescription, false );
				
		}
		
	IEnumerator DisplayLoadingBar()
		{
			yield return new WaitForSeconds(2);
			GameManager.Instance.CurrentLevelId = sceneToLoad;
			AsyncOperation async = Application.LoadLevelAsync (sceneToLoad);
			while( ! async.isDone )
				{
						yield return null;
				}
		}
	}
