namespace EasyStorage
{
	public enum Language
	{
		/// <summary>German</summary>
		German,
		/// <summary>Spanish</summary>
		Spanish,
		/// <summary>French</summary>
		French,
		/// <summary>Italian</summary>
		Italian,
		/// <summary>Japanese</summary>
		Japanese,
		/// <summary>English</summary>
		English
	}
}
