/*
 * Cycles an icon through the GameIcons textures on a UITexture, fading it out, swapping the
 * texture and fading it back in. Start finds the UITexture if none is assigned and launches
 * DisplayGameImage, which picks the next icon, waits a random 1 to 3 seconds around each swap and
 * then starts itself again. ChangColor performs each 0.25 second fade with a temporary TweenColor
 * component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RenreRia.EmbeddedAdvertising
{
	[AddComponentMenu("RenreRia/Embedded Advertising/AppShelf Fade Display")]
	public class TallenorAppShelfFadeDisplay : MonoBehaviour
	{
		public UITexture mIconUITexture;
		public Texture2D[] GameIcons;
		
		//for display
		int _lastShownIconIndex = 0;
		Texture2D _newTexture;
		
		void Start()
		{
			// Falls back to a UITexture on this same object when none was assigned in the
			// inspector.
			if ( mIconUITexture == null )   {    mIconUITexture = transform.GetComponent<UITexture>();    }
			StartCoroutine( DisplayGameImage() );
		}

		void Update()
		{
		
		}
		
		private void OnEnable()
		{
		}

		private void OnDisable()
		{
		}
		
		/// <summary>
		/// Runs the same wait, fade and swap sequence for one given texture, skipped when that
		/// texture is already shown; it does not advance the icon cycle.
		/// </summary>
		IEnumerator DisplayImage( Texture2D pNewTexture )
		{
			if ( mIconUITexture == null )    yield break;
			if ( mIconUITexture.mainTexture != null  &&  mIconUITexture.mainTexture == pNewTexture )     yield break;
			
			yield return new WaitForSeconds( Random.Range( 1f, 3f ) );
			
			yield return StartCoroutine( ChangColor( true ) );
			mIconUITexture.mainTexture = pNewTexture;
			yield return StartCoroutine( ChangColor( false ) );
			
			yield return new WaitForSeconds( Random.Range( 1f, 3f ) );
		}
		
		IEnumerator DisplayGameImage()
		{
			_newTexture = GameIcons[ _lastShownIconIndex ];
			_lastShownIconIndex ++;
			// Wrap so the cycle repeats; with three icons the order shown is 0, 1, 2, 0 and so on.
			if ( _lastShownIconIndex >= GameIcons.Length )		_lastShownIconIndex = 0;
			
			if ( mIconUITexture == null )    yield break;
			// An icon already shown (set in the editor, or the only one) stays for a while, then
			// the cycle goes on to the next.
			if ( mIconUITexture.mainTexture != null  &&  mIconUITexture.mainTexture == _newTexture )
			{
				yield return new WaitForSeconds( Random.Range( 1f, 3f ) );
				// Starts a fresh coroutine instead of looping, so this one ends and the next run
				// takes the following icon.
				StartCoroutine( DisplayGameImage() );
				yield break;
			}
			
			yield return new WaitForSeconds( Random.Range( 1f, 3f ) );
			
			// Fade fully out before swapping so the change of icon stays hidden, then fade back
			// in.
			yield return StartCoroutine( ChangColor( true ) );
			mIconUITexture.mainTexture = _newTexture;
			yield return StartCoroutine( ChangColor( false ) );
			
			yield return new WaitForSeconds( Random.Range( 1f, 3f ) );
			
			StartCoroutine( DisplayGameImage() );
		}
		
		IEnumerator ChangColor( bool pIsClear )
		{
			// A new tween is added for each fade and removed once its 0.25 seconds have passed.
			TweenColor tTweenColor = gameObject.AddComponent<TweenColor>();
			if ( pIsClear )
			{
				tTweenColor.duration = 0.25f;
				tTweenColor.from = Color.white;
				tTweenColor.to = new Color( 1, 1, 1, 0 );
				
				tTweenColor.Play( true );
			}
			else
			{
				tTweenColor.duration = 0.25f;
				tTweenColor.from = new Color( 1, 1, 1, 0 );
				tTweenColor.to = Color.white;
				tTweenColor.Play( true );
			}
			
			yield return new WaitForSeconds( 0.25f );
			Destroy( tTweenColor );
		}
	}
}
