using UnityEngine;
using System.Collections;
public class ScrollRectSnap : MonoBehaviour {
	public RectTransform content;	// le panneau du menu : le panneau i se trouve en x = 625 - 312.5 * i
	public int currentPanelSelected {
		get { return (int)Mathf.Round((625 - content.anchoredPosition.x) / 312.5f); }
	}
	public void goToPanel(int panel){
		content.anchoredPosition = new Vector2(625 - 312.5f * panel, 0);
	}
}
