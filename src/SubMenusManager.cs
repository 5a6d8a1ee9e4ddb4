/*
 * Singleton that shows or hides one HUD object on request.
 */
using UnityEngine;

namespace TFramework {
	public class SubMenusManager : SingeltonBase<SubMenusManager> {
		public GameObject hud;

		public void DisableHud() {
			hud.SetActive(false);
		}

		public void EnableHud() {
			hud.SetActive(true);
		}
	}
}
