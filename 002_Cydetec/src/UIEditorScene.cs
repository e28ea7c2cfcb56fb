using UnityEngine;
using System.Linq;

namespace Cydetec
{
	/// <summary>
	/// Scene of the image created with the editor.
	/// </summary>
	public class UIEditorScene : UIView
	{
		void Start()
		{
			// This runs only when the scene is opened on its own; the root cameras are removed and
			// the views registered so the editor-built scene can run without the app.
			if(!UIApplication.Exists) {
				foreach(var item in GameObject.FindGameObjectsWithTag("MainCamera").Where(o => o.transform.parent == null)) {
					Object.DestroyImmediate(item);
				}
				
				var all = GetComponentsInChildren<UIView>();
				foreach(var item in all) {
					UIApplication.Add(item);
				}
			}
		}
		
		/// <summary>
		/// Added a child View to the scene
		/// </summary>
		public void EditorToPanel(UIPanel panel)
		{
			SetEditorSetting();
			
			panel.Position = Position;
			panel.UserInteraction = UserInteraction;
			panel.MediaPlayer = MediaPlayer;
			
			// Each pass moves the child at index i out of this transform; a child with no UIView is
			// never reparented and is skipped.
			int i = 0;
			while(transform.childCount > i) {
				var child = transform.GetChild(i).GetComponent<UIView>();
				if(child != null) {
					panel.Add(child, false);
					// Toggle buttons are also registered in their group so the panel can manage
					// them together.
					if(child is UIToggleButton) {
						var toggle = child as UIToggleButton;
						panel.AddButtonGroup(toggle, toggle.ButtonGroup);
					}
				} else {
					i++;
				}
			}
		}
	}
}
