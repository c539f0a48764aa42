using System;
namespace SmartBarEngine.CodeCreators
{
	/// <summary>
	/// Výjimka čárového kódu indikuje problém s vytvářením čárového kódu.
	/// Tyto výjimky se obvykle zachytávají v místě, kde se kód vytváří,
	/// a odtud se předávají pouze řádová data - např. místo čárového kódu
	/// se zobrazí než chybový text - takto se zabrání zastavení celého programu.
	/// </summary>
	public class CodeBuildException: System.ApplicationException
	{
		private string m_strCode;

		/// <summary>
		/// Vrací popis, jakého byla příčina vzniku.
		/// </summary>
		public override string Message
		{
			get 
			{
				// Wraps the base reason together with the offending code into one multi-line text,
				// so anything that reads Message gets both. A null code prints as empty.
				return String.Format("SmartBar\nProblém při vytváření kódu\n\n{0}\n\nKód: {1}",
					base.Message, m_strCode);
			}
		}

		/// <summary>
		/// Vrací binární kód, který způsobil chybu.
		/// </summary>
		public string Code
		{
			get { return m_strCode; }
		}

		/// <summary>
		/// Konstruktor, inicializuje výjimku
		/// </summary>
		/// <param name="strCode">Binární kód, který j příčinou chyby</param>
		/// <param name="strReason">Popis důvodu chyby</param>
		/// <param name="innerException">Další aplikační výjimka</param>
		public CodeBuildException(string strCode, string strReason, System.Exception innerException)
			: base(strReason, innerException)
		{
			// Stored without checks. Code may therefore be null when the two-argument constructor
			// receives a null.
			m_strCode = strCode;
		}

		/// <summary>
		/// Konstruktor, inicializuje výjimku
		/// </summary>
		/// <param name="strCode">Binární kód, který j příčinou chyby</param>
		/// <param name="strReason">Popis důvodu chyby</param>
		public CodeBuildException(string strCode, string strReason)
			: this(strCode, strReason, null)
		{
		}
	}
}
