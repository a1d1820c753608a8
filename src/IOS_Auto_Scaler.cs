using UnityEngine;
using UnityEngine.UI;

public class IOS_Auto_Scaler : MonoBehaviour {
	private void OnEnable() { 
		#if UNITY_IOS
		//vertical position
		transform.localScale = new Vector3 (1, 1.23F, 0);
		transform.position = new Vector3 (0, 0.5F, 0);
		#endif
	} 
}
