/*
 * Labels a particle event as none, attack or user interface.
 */
using UnityEngine;

public enum ParticleEvent {
	None,
	Attack,
	UI
}
