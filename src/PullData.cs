/*
 * Serializable pair linking a PullType value to a SimplePuller reference.
 */
using System;
using Photon;
using UnityEngine;
using Random = UnityEngine.Random;


	[Serializable]
	public class PullData
	{
		public PullType type;
		public SimplePuller puller;
	}
