using UnityEngine;
using UnityEngine.UI;

public class IOS_Auto_Scaler : MonoBehaviour {
	private void OnEnable() { 
		#if UNITY_IOS
		//vertical position
		Vector3 new_y = new Vector3 (1, 1.23F, 0); 
		transform.localScale = new_y; 
		transform.position = new Vector3 (0, 0.5F, 0);
		#endif
	} 
}
