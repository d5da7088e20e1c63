/*
 * disableanimation clears GameManager.is_move_down, hides the object and clears "show";
 * setdefaultstate clears "create". Both rely on the Animator that Start caches.
 */
using UnityEngine;

public class AutoDisable : MonoBehaviour {

	private Animator _animator;
	// Use this for initialization
	void Start () {
		_animator = GetComponent<Animator>();
	}
		
	void disableanimation()
	{
		GameManager.is_move_down = false;
	
		gameObject.SetActive(false);
		
		_animator.SetBool("show",false);
	}
	
	void setdefaultstate()
	{
		_animator.SetBool("create",false);
	}
}
