/*
 * Records every instance in a static list when it starts, then runs the base SpriteText start;
 * this class never removes entries.
 */
using System.Collections.Generic;

public class GlobalText : SpriteText
{
	private static List<GlobalText> _instances = new List<GlobalText>();

	public override void Start()
	{
		_instances.Add(this);
		base.Start();
	}
}
