/*
 * Pulses a text forever with DOTween. Start fades it in, and each finished tween starts the
 * opposite one, so fade in and fade out alternate.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FadeInOutText : MonoBehaviour
{
	/**
		* PRIVATE VARS
		**/
	[SerializeField]
	private Text textTap;
	/// <summary>
	/// Duration in seconds of each half of the pulse.
	/// </summary>
	[SerializeField]
	private float speed;


	/**
		* UNITY MONOBEHAVIOUR METHODS
		**/
	void Start()
	{
		if( textTap == null )
		{
			Debug.Log( "Text is NULL" );
		}
		else
		{
			fadeIn( speed );
		}
	}
	

	/**
		* PRIVATE METHODS
		**/
	private void fadeIn( float _speed )
	{
		textTap.DOFade(1, _speed).SetEase( Ease.InSine ).OnComplete( () => 
		{
			FadeOut(_speed);
		} );
	}

	private void FadeOut( float _speed )
	{
		textTap.DOFade(0, _speed).SetEase( Ease.OutSine ).OnComplete( () =>
		{
			fadeIn( _speed );
		});
	}
}
