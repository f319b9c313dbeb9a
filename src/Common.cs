/*
 * Coroutines that move objects in local space. moveTolocal and moveTolocalDestroy interpolate
 * linearly over a fixed time and snap to the end, and the destroy variant then removes the jewel.
 * moveFromList and moveFromLocal move a jewel downward at a given speed. They call StartMove
 * before the motion and FinishMove after it, then re-enable the collider after 0.2 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Common : MonoBehaviour {

	#region move to local position
	public static IEnumerator moveTolocal(GameObject Obj, Vector3 _endLocalposition, float _time)
	{
		Vector3 _startLocalposition = Obj.transform.localPosition;
		float timePassed = 0f;
		
		// The distance test uses the fixed start, not the current position, and drops z. A start
		// within 0.05 of the end skips the loop and snaps at once. Otherwise the loop runs for
		// _time seconds: with _time 0.5 and 0.1-second frames, the fractions are 0.2, 0.4, 0.6,
		// 0.8 and 1.0.
		while (Vector2.Distance (_startLocalposition, _endLocalposition) > 0.05f && timePassed < _time) {
			timePassed += Time.deltaTime;
			
			float percentageComplete = timePassed / _time;
			
			Obj.transform.localPosition = Vector3.Lerp (_startLocalposition, _endLocalposition, percentageComplete);
			yield return null;
		}
		
		// Sets the exact end position, also when the loop was skipped or the last fraction fell
		// short of 1.
		Obj.transform.localPosition = _endLocalposition;
	}
	#endregion

	#region move ball local position and destroy
	/// <summary>
	/// Same motion as moveTolocal, then the jewel's object is destroyed.
	/// </summary>
	public static IEnumerator moveTolocalDestroy(JewelObj Obj, Vector3 _endLocalposition, float _time)
	{
		Vector3 _startLocalposition = Obj.transform.localPosition;
		float timePassed = 0f;
		
		while (Vector2.Distance (_startLocalposition, _endLocalposition) > 0.05f && timePassed < _time) {
			timePassed += Time.deltaTime;
			
			float percentageComplete = timePassed / _time;
			
			Obj.transform.localPosition = Vector3.Lerp (_startLocalposition, _endLocalposition, percentageComplete);
			yield return null;
		}

		Obj.transform.localPosition = _endLocalposition;
		Destroy (Obj.gameObject);
	}
	#endregion

	#region move ball from list position
	public static IEnumerator moveFromList(JewelObj Obj,List<Vector2> listPosition, float speed)
	{
		Obj.StartMove();
		int index = 0;
		float hs = 1;
		while (index < listPosition.Count) {
			Vector3 endLocalPosition= listPosition[index];
			
			// A target with a different x is approached 10% faster, through hs 1.1.
			if(Obj.transform.localPosition.x != endLocalPosition.x){hs=1.1f;}else{hs=1f;}
			
			// Steps run only while the jewel is more than 0.1 above the target. A target at or
			// above the current height is reached by the snap alone.
			while(Obj.transform.localPosition.y-endLocalPosition.y > 0.1f)
			{
				Obj.transform.localPosition = Vector3.MoveTowards(
					Obj.transform.localPosition,
					endLocalPosition,
					Time.deltaTime*speed*hs  );

				yield return null;
				// Reset to TIMEWAIT after every frame of the fall, so the drop controller's
				// no-move delay is renewed while this jewel moves.
				GameController.action.drop.DELAYNOMOVE = GameController.TIMEWAIT;
			}
			
			Obj.transform.localPosition = endLocalPosition;
			
			index++;
		}

		Obj.FinishMove ();

		// The collider and isMove change only 0.2 seconds after FinishMove.
		yield return new WaitForSeconds(0.2f);
		Obj.collider2D.enabled = true;
		Obj.isMove = false;
	}
	#endregion

	#region move ball from point
	public static IEnumerator moveFromLocal(JewelObj Obj, Vector2 targetLocalPosition, float speed)
	{
		Obj.StartMove();
		Vector3 endLocalPosition = targetLocalPosition;
			while(Obj.transform.localPosition.y-endLocalPosition.y > 0.1f)
			{
				Obj.transform.localPosition = Vector3.MoveTowards(
					Obj.transform.localPosition,
					endLocalPosition,
					Time.deltaTime*speed );
				
				yield return null;
			}
			
			Obj.transform.localPosition = targetLocalPosition;

		Obj.FinishMove ();
		yield return new WaitForSeconds(0.2f);
		Obj.collider2D.enabled = true;
		Obj.isMove = false;
	}
	#endregion
}
