using UnityEngine;
using System.Collections;

public class HealthBar : MonoBehaviour {
	
	public Transform bar;
	public float speed = 2.0f;
	
	/// <summary>
	/// Shrinks or grows the bar to the new health (100 is full) and hides it when none is left.
	/// </summary>
	public IEnumerator SetHealth(float health) {
		float target = Mathf.Clamp(health, 0f, 100f) / 100f;
		Vector3 scale = bar.localScale;
		while(scale.x != target) {
			scale.x = Mathf.MoveTowards(scale.x, target, speed * Time.deltaTime);
			bar.localScale = scale;
			yield return null;
		}
		if(target <= 0f)
			gameObject.SetActive(false);
	}
}
