using UnityEngine;

public interface ISimpleStateFunctions<T> {
	/// <summary>
	/// Inlet to a new state.
	/// </summary>
	/// <param name="oldState">Old state.</param>
	/// <param name="newState">New state.</param>
	void StartState(T oldState, T newState);

	/// <summary>
	/// Individual update function for a state.
	/// </summary>
	/// <param name="state">State.</param>
	void UpdateState(T state);

	/// <summary>
	/// Outlet from a new state.
	/// </summary>
	/// <param name="oldState">Old state.</param>
	/// <param name="newState">New state.</param>
	void EndState(T oldState, T newState);
}
