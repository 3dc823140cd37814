/*
 * Unity component whose constructor, Start, Update and PlayEffects all have empty bodies, so
 * attaching it changes nothing.
 */
using UnityEngine;

public class DanceSceneShowTimeStartEffect : MonoBehaviour {

   public DanceSceneShowTimeStartEffect() {
        
   }

   void Start() {

    }
    void Update() {
	
	}

   void PlayEffects() {
	
	}
}
