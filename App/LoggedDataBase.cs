/*
 * Abstract base for logged data that holds the settings, signal data and metadata passed to its
 * constructor, and leaves the raw byte form to each subclass through InNativeFormat.
 */
namespace App {
	using GARDEZO.Core.Datalogger.LoggedData;
	using GARDEZO.Core.Datalogger.Metadata;
	using GARDEZO.Core.Datalogger;
	
	public abstract class LoggedDataBase : IDataloggerLoggedData {
		public abstract byte[] InNativeFormat { get; }
		
		/// <summary>
		/// Stores the three parts as given, without any null check; they cannot be replaced
		/// afterwards.
		/// </summary>
		public LoggedDataBase(IDataloggerSettings Settings, IDataloggerSignalLoggedData Data, IDataloggerMetaData MetaData) {
			this.Settings = Settings;
			this.MetaData = MetaData;
			this.Data = Data;
		}
		
		private IDataloggerSettings _Settings;
		public IDataloggerSettings Settings { get { return _Settings; } private set { _Settings = value; } }
		
		private IDataloggerSignalLoggedData _Data;
		public IDataloggerSignalLoggedData Data { get { return _Data; } private set { _Data = value; } }
		
		private IDataloggerMetaData _MetaData;
		public IDataloggerMetaData MetaData { get { return _MetaData; } private set { _MetaData = value; } }
	}
}
