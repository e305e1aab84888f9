/*
 * Shuffles a list in place by drawing random elements into a temporary list and copying them back,
 * for five passes by default.
 */
using System;
using System.Collections.Generic;

namespace XnaFan
{
	static public class ListShufflerExtensionMethods
	{
		private static Random _rnd = new Random();

		/// <summary>
		/// Zero or negative passes leave the list unchanged.
		/// </summary>
		public static void Shuffle<T>(this List<T> listToShuffle, int numberOfTimesToShuffle = 5)
		{
			var randomizedResultsList = new List<T>();
			for (var i = 0; i < numberOfTimesToShuffle; i++)
			{
				while (listToShuffle.Count > 0)
				{
					int nextIndex = _rnd.Next(listToShuffle.Count);
					randomizedResultsList.Add(listToShuffle[nextIndex]);
					listToShuffle.RemoveAt(nextIndex);
				}
				listToShuffle.AddRange(randomizedResultsList);
				randomizedResultsList.Clear();
			}
		}
	}
}
