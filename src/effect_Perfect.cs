/*
 * Recolours two particle systems after clearing their particles: both get the given start colour,
 * or, with random set, the second instead gets one of three two-colour gradients.
 */
using UnityEngine;

public class effect_Perfect : MonoBehaviour
{
	public ParticleSystem ColorEffect1;

	public ParticleSystem ColorEffect2;

	public void changeColor(Color color, bool random = false)
	{
		ColorEffect1.Clear(withChildren: true);
		ColorEffect2.Clear(withChildren: true);
		ParticleSystem.MainModule main = ColorEffect1.main;
		ParticleSystem.MainModule main2 = ColorEffect2.main;
		if (!random)
		{
			main.startColor = color;
			main2.startColor = color;
			return;
		}
		main.startColor = color;
		// The integer Random.Range leaves out its upper bound, so it returns 0, 1 or 2, one for
		// each case.
		switch (Random.Range(0, 3))
		{
		case 0:
			main2.startColor = new ParticleSystem.MinMaxGradient(Color.red, Color.yellow);
			break;
		case 1:
			main2.startColor = new ParticleSystem.MinMaxGradient(Color.blue, Color.red);
			break;
		case 2:
			main2.startColor = new ParticleSystem.MinMaxGradient(Color.cyan, Color.green);
			break;
		}
	}
}
