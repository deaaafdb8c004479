namespace UserInterface.System
{
	/// <summary>
	/// A state of the game that the StateMachine begins, ends and passes the back key to.
	/// </summary>
	public interface IState
	{
		/// <summary>
		/// Scene loaded before the state begins; null keeps the current scene.
		/// </summary>
		string SceneToLoad { get; }

		void BeginState();

		void EndState();

		void Escape();
	}
}
