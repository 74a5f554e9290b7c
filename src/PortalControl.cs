/*
 * Teleports an object to the position and angle stored on nextPortal's PortalControl, switching
 * the active level object when the two portals belong to different levels. MoveObject runs as a
 * coroutine: the activated flag blocks overlapping moves, and the Player's input is disabled
 * during one-second fades.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PortalControl : MonoBehaviour {

 public GameObject level;
 public GameObject nextPortal;

 public Vector3 objectPosition; //objects that triggers teleport go to this position
 public float objectAngle; // ... and spawn at this angle
 internal bool activated;

 public void Start () {
	 if (nextPortal == null) print ("PortalControl error: nextPortal == null");
	 enabled = false; //this script in portal object is triggered from another portal
 }

 public IEnumerator FadePortal (float val) {
   // The sign of val picks the fade: zero or negative fades in, positive fades out, so -2 fades in
   // and waits about two seconds.
   float t = Mathf.Abs (val);
   if (val <= 0)
     SendMessage ("FadeIn" , t);
   else
     SendMessage ("FadeOut", t);
   while (t > 0) {
     t -= Time.deltaTime;
     yield return null;
   }
 }

 public IEnumerator MoveObject (GameObject obj) {
	 PortalControl npc = null;
	 float t = 3;
	 // While a teleport through this portal is running, further calls return without effect.
	 if (activated) yield break;

	 if (nextPortal != null) npc = (PortalControl)nextPortal.GetComponent(typeof(PortalControl));
  	if (npc != null && obj != null) {
  		activated = true;
  		if (obj.tag == "Player") {
  			((PlayerInput)obj.GetComponent(typeof(PlayerInput))).enabled = false;

  			t = 1;
  			SendMessage ("FadeOut", t);
  			while (t > 0) {
  				t -= Time.deltaTime;
  				yield return null;
  			}
  		}

        obj.transform.position = npc.objectPosition;
        Vector3 position = obj.transform.position;
        position.y += 0.01f;
        obj.transform.position = position;

        Vector3 angles = obj.transform.localEulerAngles;
        angles.y = npc.objectAngle;
        obj.transform.localEulerAngles = angles;

 		  yield return null;

      // Levels are toggled only when the portals' level objects differ, so portals within one
      // level leave it active.
      if (npc.level != null && npc.level != level)
  			npc.level.SetActive (true);
  		if (level != null && npc.level != level)
  			level.SetActive (false);

  		if (obj.tag == "Player") {
  			((PlayerInput)obj.GetComponent(typeof(PlayerInput))).enabled = true;

  			t = 1;
  			SendMessage ("FadeIn", t);
  			while (t > 0) {
  				t -= Time.deltaTime;
  				yield return null;
  			}
    		}


  		activated = false;
  	}
 }
}
