/*
 * Moves the parallax layers under it together. Play starts every layer in a direction at a speed
 * scale; with exceptFixed the fixed layer (the enemy points) stays still, so the background only
 * scrolls while waiting. Stop halts them all. Start fits every layer to the screen.
 */
using Lorneren;

public class SMParallaxManager : RHMonoBehaviour
{
	void Start()
	{
		foreach (AbstractParallaxNode node in FindObjectsOfType<AbstractParallaxNode>())
		{
			node.Init(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height));
		}
	}

	public void Play(Direction direction, bool exceptFixed, float speedScale)
	{
		foreach (AbstractParallaxNode node in FindObjectsOfType<AbstractParallaxNode>())
		{
			if (exceptFixed && node is FixedParallaxNode) node.Stop();
			else node.Play(direction, speedScale);
		}
	}

	public void Stop()
	{
		foreach (AbstractParallaxNode node in FindObjectsOfType<AbstractParallaxNode>())
		{
			node.Stop();
		}
	}
}
