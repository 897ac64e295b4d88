/*
 * Sends a custom Unity Analytics event for a solved level and another for a solved defi, each
 * carrying its arguments keyed by their parameter names.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;
public class PushLineAnalytics : MonoBehaviour {
	public void onLevelSolved(int level, int highScore, bool isNewHighScore){
		Analytics.CustomEvent("levelSolved", new Dictionary<string, object>{
			{"level", level},
			{"highScore", highScore},
			{"isNewHighScore", isNewHighScore}
		});
	}
	public void onDefiSolved(int indiceDefi, int nombreDeCoup){
		Analytics.CustomEvent("defiSolved", new Dictionary<string, object>{
			{"indiceDefi", indiceDefi},
			{"nombreDeCoup", nombreDeCoup}
		});
	}
}
