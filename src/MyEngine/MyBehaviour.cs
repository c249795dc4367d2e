/*
 * Plain base class with empty overridable Start and Update hooks for subclasses.
 */
using UnityEngine;

namespace MyEngine{
	public class MyBehaviour {
		protected virtual void Start(){}
		protected virtual void Update(){}
	}
}
