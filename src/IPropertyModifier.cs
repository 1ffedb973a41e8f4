/*
 * Lifecycle hooks for a property modifier: start, per-frame update, end, pause and resume.
 */
using UnityEngine;

public interface IPropertyModifier {
	void StartModifier();
	void UpdateModifier();
	void EndModifier();
	void PauseModifier();
	void UnpaseModifier();
}
