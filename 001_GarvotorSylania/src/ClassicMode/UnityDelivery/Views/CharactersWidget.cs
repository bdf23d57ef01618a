/*
 * Maps each of the six quiz categories to the board character assigned in the inspector. The
 * dictionary and the list of all characters are each built on first access and cached.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Shared.Core.Domain;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Views
{
	internal class CharactersWidget : MonoBehaviour
	{
		[SerializeField] private BoardCharacter history;
		[SerializeField] private BoardCharacter geography;
		[SerializeField] private BoardCharacter art;
		[SerializeField] private BoardCharacter sport;
		[SerializeField] private BoardCharacter entertainment;
		[SerializeField] private BoardCharacter science;

		private Dictionary<Category, BoardCharacter> charactersByCategory;
		private IEnumerable<BoardCharacter> allCharacters;

		/// <summary>
		/// The list is created once, in the order history, geography, art, sport, entertainment,
		/// science.
		/// </summary>
		public IEnumerable<BoardCharacter> AllCharacters => allCharacters ?? (allCharacters = CreateAllCharacters());

		/// <summary>
		/// The Dictionary indexer throws KeyNotFoundException for any category outside the six that
		/// are mapped.
		/// </summary>
		public BoardCharacter Get(Category category)
		{
			return CharactersByCategory[category];
		}

		private Dictionary<Category, BoardCharacter> CharactersByCategory => charactersByCategory ?? (charactersByCategory = CreateCharactersByCategory());

		/// <summary>
		/// Add throws if a category appears twice, so each category may be mapped only once.
		/// </summary>
		private Dictionary<Category, BoardCharacter> CreateCharactersByCategory()
		{
			var charactersByCategory = new Dictionary<Category, BoardCharacter>();

			charactersByCategory.Add(Category.History      , history);
			charactersByCategory.Add(Category.Geography    , geography);
			charactersByCategory.Add(Category.Arts          , art);
			charactersByCategory.Add(Category.Sports       , sport);
			charactersByCategory.Add(Category.Entertainment, entertainment);
			charactersByCategory.Add(Category.Science      , science);

			return charactersByCategory;
		}

		private BoardCharacter[] CreateAllCharacters()
		{
			return new[] {history, geography, art, sport, entertainment, science};
		}
	}
}
