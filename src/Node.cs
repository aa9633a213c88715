/*
 * Holds one node of a linked chain: an optional string key, a cost, a reference to a parent node
 * and an associated AI action.
 */
using UnityEngine;


	public class Node
	{
		public Actions.AIAction upperAction;

		public float cost;
		public Node parent;

		public Node()
		{
		}

		public Node(string key)
		{
			Key = key;
		}

		public Node(float _cost, Node _parent, Actions.AIAction _upperAction)
		{
			cost = _cost;
			parent = _parent;
			upperAction = _upperAction;
		}

		public Node(string _key, float _cost, Node _parent, Actions.AIAction _upperAction)
		{
			Key = _key;
			cost = _cost;
			parent = _parent;
			upperAction = _upperAction;
		}

		/// <summary>
		/// Only the constructors can set Key, and the parameterless and three-argument ones leave
		/// it null.
		/// </summary>
		public string Key { get; private set; }
		public override string ToString()
		{
			return string.Format("Key = {0}", Key);
		}
	}
