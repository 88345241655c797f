namespace Zendedex.UI.Forms.Options{
	/// <summary>
	/// <see cref="OptionsForm"/> 的 <see cref="IOptionsProvider"/> 隸屬的介面。 for <see cref="OptionsForm"/>.
	/// </summary>
	public interface IOptionsProvider
	{
		object GetOption(string name);
		void Set(string name, object value);
		void Save();
		void Reset();
	}

}
