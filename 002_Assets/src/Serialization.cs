/*
 * Wraps a list in a serialized field so Unity's serializer can handle it as an object; ToList
 * returns the same list instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Serialization<T>
{
	[SerializeField]
	private List<T> target;

	public Serialization(List<T> target)
	{
		this.target = target;
	}

	public List<T> ToList()
	{
		return target;
	}
}
