using System;


	/// <summary>
	/// A BOOK keretrendszer kommunikáció alap-beállításának lehetőségei.
	/// </summary>
[Serializable]

public enum TelriLiaCommunicationMode {
	/// <summary>
	/// TelriLiaCommunicationMode defaults to ExternalService, not Off.
	/// </summary>
	ExternalService,
	InternalService,
	Off
}
