/*
 * Waits until the GameManager exists and no level is loading. It then widens the camera's
 * orthographic size to 1000 and deactivates its own GameObject. After the camera reaches that size
 * and slides close, it restores the recorded size, hides the black curtain and unpauses the game.
 * _forceCulling makes the force step run once and come before the restore.
 */
using System.Collections.Generic;
using Cat.Extensions;
using Cat.LogSystem;
using MovementEffects;
using UnityEngine;

namespace Cat.CatCulling
{
	public class CullingHack : CullableMonobehaviour
	{
		private const float TargetMaxOrtho = 1000f;
		private bool _forceCulling;
		/// <summary>
		/// Holds float.MinValue until ForceCullingHack records the camera's real size.
		/// </summary>
		private float _originalOrthoSize = float.MinValue;
		
		protected void Awake()
		{
			Timing.RunCoroutine(WaitInfo());
		}

		IEnumerator<float> WaitInfo()
		{
			while (Singleton<GameManager>.instance == null || Singleton<LevelManager>.instance.isLoadingLevel)
				yield return 0f;
			ForceCullingHack();
		}

		private void ForceCullingHack()
		{
			if (_forceCulling)
			{
				Log.Error("Some method doing wrong. Calling ForceCullingHack twice. See this stack and fixit. Will abort.");
				return;
			}

			_forceCulling = true;
			_originalOrthoSize = Singleton<GameManager>.instance.CameraController.GetCameraOrthoSize();

			Singleton<GameManager>.instance.CameraController.SetCameraOrthoSize(TargetMaxOrtho);
			Timing.RunCoroutine(WaitAndRestoreCullingHack());
			gameObject.SetActive(false);
		}
		
		IEnumerator<float> WaitAndRestoreCullingHack()
		{
			// Waits one frame at a time until the size is at least 1000 and no slides are showing.
			while (Singleton<GameManager>.instance.CameraController.GetCameraOrthoSize() < TargetMaxOrtho || Singleton<GameManager>.instance.UIManager.isShowingSlides)
				yield return 0f;

			yield return Timing.WaitForSeconds(0.1f);
			if (Singleton<GameManager>.instance)
			{
				Singleton<GameManager>.instance.CameraController.SetCameraOrthoSize(_originalOrthoSize);
				// The restore may not take effect at once, so this waits until the size is back at
				// or below the recorded value.
				while (Singleton<GameManager>.instance.CameraController.GetCameraOrthoSize() > _originalOrthoSize)
					yield return 0f;
				
				yield return Timing.WaitForSeconds(0.1f);
				RestoreCullingHack();
			}
		}

		private void RestoreCullingHack()
		{
			if (!_forceCulling)
			{
				Log.Error("Some method doing wrong. Calling RestoreCullingHack before calling ForceCullingHack. See this stack and fixit. Will abort.");
				return;
			}

			_forceCulling = false;
			Singleton<GameManager>.instance.UIManager.HideBlackCourtain(0);
			Singleton<GameManager>.instance.UnpauseGame(true);
		}

		private static readonly CatLog<CullingHack> Log = new CatLog<CullingHack>();
	}
}
