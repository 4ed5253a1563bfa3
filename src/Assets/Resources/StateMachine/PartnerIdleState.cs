/*
 * Idle partner state; adds nothing to the base State.
 */
using UnityEngine;

public class PartnerIdleState : State {

	public PartnerIdleState(){
	}
}
