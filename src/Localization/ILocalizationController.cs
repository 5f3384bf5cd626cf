using System;
using UnityEngine;

namespace Localization
{

	/// <summary>
	/// Интерфейс локализации
	/// </summary>
	public interface ILocalizationController
	{
		/// <summary>
		/// Событие изменения языка
		/// </summary>
		event Action<string> OnLocalizationChange;

		/// <summary>
		/// Текущий код текущего языка
		/// </summary>
		string CurrentLanguageCode { get; }

		/// <summary>
		/// Смена языка локализации
		/// </summary>
		/// <param name="languageCode">Код языка</param>
		void LocalizationChange(string languageCode);

		/// <summary>
		/// Получение текста локалзиации
		/// </summary>
		/// <param name="key">Ключ</param>
		string GetText(string key);

		/// <summary>
		/// Получение префаба локализации
		/// </summary>
		/// <param name="key">Ключ</param>
		GameObject GetGameObject(string key);
	}
}
