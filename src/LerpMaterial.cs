/*
 * Cooks a moving object by cross-fading the alpha of its first three mesh materials, first
 * uncooked to cooked, then cooked to burnt. Progress advances only while the body moves faster
 * than 0.5 units per second. A slider tracks progress across both stages. Finishing the first
 * stage raises the complete event a second later, and the slider reaching 0.95 raises the fail
 * event.
 */
using UnityEngine;
using System.Collections;

public class LerpMaterial : MonoBehaviour
{

	public Material unCookedMaterial;
	public Material CookedMaterial;
	public Material BurnMaterial;

	public Material initialMaterial;
	public Material finalMaterial;
	public float timeTakenDuringLerp;
	private float LerpStartTime;
	public float currentTime;
	private bool lerping;
	public bool StartOnEnable;

	public CustomEvents _LerpCompleteEvent;
	public CustomEvents _LerpFailEvent;

	Rigidbody _rigid;
	public float bodyVelocity;
	public UnityEngine.UI.Image fillBar;
	public UnityEngine.UI.Slider _Bar;
	public float sliderOffset;
	public AudioSource cooking_sound;
	void OnEnable ()
	{
		
		// The renderer needs at least three materials, in uncooked, cooked, burnt order.
		unCookedMaterial = this.GetComponent<MeshRenderer> ().materials [0];
		CookedMaterial = this.GetComponent<MeshRenderer> ().materials [1];
		BurnMaterial = this.GetComponent<MeshRenderer> ().materials [2];

		_rigid = GetComponent<Rigidbody> ();
		if (StartOnEnable) {
			StartLerp ();
		}
	}

	public void StartLerp ()
	{
		if (!cooking_sound.isPlaying) {
			cooking_sound.Play ();
		}
		LerpStartTime = 0;
		currentTime = 0;
		initialMaterial = unCookedMaterial;
		finalMaterial = CookedMaterial;
		lerping = true;
	}

	public void StopLerp ()
	{
		lerping = false;
	}

	// Update is called once per frame
	void FixedUpdate ()
	{
		bodyVelocity = _rigid.velocity.magnitude;

		if (lerping && bodyVelocity > 0.5f) {
			currentTime += 1 * Time.deltaTime;
			float TimeFromLerpStart = currentTime - LerpStartTime;
			float percentageCompleteOfLerp = TimeFromLerpStart / timeTakenDuringLerp;
			float alpha = Mathf.Lerp (1, 0, percentageCompleteOfLerp);


			Color c = initialMaterial.color;
			c.a = alpha;
			initialMaterial.color = c;

			c = finalMaterial.color;
			c.a = 1 - alpha;
			finalMaterial.color = c;

			fillBar.fillAmount = percentageCompleteOfLerp;
			// Each stage fills half the slider. The first stage runs 0 to about 0.5; sliderOffset
			// then holds that value for the burn stage, so 0.95 comes at roughly 90% of the burn
			// stage.
			_Bar.value = sliderOffset + percentageCompleteOfLerp / 2;
			if (percentageCompleteOfLerp >= 1) {
				// Switching stages resets the timer and swaps the material pair so the burn fade
				// starts.
				sliderOffset = _Bar.value;
				initialMaterial = CookedMaterial;
				finalMaterial = BurnMaterial;
				LerpStartTime = 0;
				currentTime = 0;
				lerping = true;
				StartCoroutine (steakCooked ());


			}
			if (_Bar.value >= 0.95f) {
				lerping = false;
				_LerpFailEvent.Invoke ();

			}
		}



	}

	IEnumerator steakCooked ()
	{
		yield return new WaitForSeconds (1);
		_LerpCompleteEvent.Invoke ();
	}
}
