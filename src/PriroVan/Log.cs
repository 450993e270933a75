using System;
using System.Text;
using UnityEngine;

namespace PriroVan
{
	/// <summary>
	/// Heads up display
	/// </summary>
	public class Log : MonoBehaviour
	{
		/// <summary>
		/// The UI text target
		/// </summary>
		public UnityEngine.UI.Text textUI;

		/// <summary>
		/// The 3D text target
		/// </summary>
		public TextMesh textMesh;

		/// <summary>
		/// Log types colors
		/// </summary>
		public UnityEngine.Color32[] typeColors = new UnityEngine.Color32[5] {
			UnityEngine.Color.red,
			UnityEngine.Color.red,
			UnityEngine.Color.yellow,
			UnityEngine.Color.white,
			UnityEngine.Color.red,
		};
		
		/// <summary>
		/// The text processed so far
		/// </summary>
		protected string text = string.Empty;
		
		/// <summary>
		/// Initialize
		/// </summary>
		protected virtual void Awake()
		{
			// Subscribed here and removed in OnDestroy. Keep both, so a destroyed Log stops
			// receiving messages.
			Application.logMessageReceived += onLog;
		}
		
		/// <summary>
		/// Release references
		/// </summary>
		protected virtual void OnDestroy()
		{
			Application.logMessageReceived -= onLog;
			if(this.typeColors != null)
			{
				Array.Clear(this.typeColors, 0, this.typeColors.Length);
				this.typeColors = null;
			}
		}
		
		/// <summary>
		/// Log event handler
		/// </summary>
		/// <param name="tMessage">Log message</param>
		/// <param name="tStack">Calling stack</param>
		/// <param name="tType">Log type</param>
		protected virtual void onLog(string tMessage, string tStack, LogType tType)
		{
			// Colors are indexed by the LogType value, in the order Error, Assert, Warning, Log,
			// Exception. A type beyond the array, or a call after OnDestroy cleared it, falls back
			// to white.
			string tColor = toHex(this.typeColors == null || (int)tType >= this.typeColors.Length ? new Color32(255, 255, 255, 255) : this.typeColors[(int)tType]);

			// Each entry is appended to all earlier text. Only clear() empties it.
			StringBuilder tBuilder = new StringBuilder(this.text);
			tBuilder.Append("<color=");
			tBuilder.Append(tColor);
			tBuilder.Append("><b>");
			tBuilder.Append(tMessage);
			tBuilder.Append("</b>");
			tBuilder.Append("</color>");
			tBuilder.Append("\n<i>");
			tBuilder.Append(tStack);
			tBuilder.Append("</i>\n");

			this.text = tBuilder.ToString();

			// ReferenceEquals skips Unity's overloaded null check, so only targets that were never
			// assigned are skipped.
			if(!object.ReferenceEquals(this.textUI, null))
				this.textUI.text = this.text;

			if(!object.ReferenceEquals(this.textMesh, null))
				this.textMesh.text = this.text;
		}

		/// <summary>
		/// Rich text color value
		/// </summary>
		protected static string toHex(Color32 tColor)
		{
			// For example, red (255,0,0,255) becomes "#FF0000FF", the RRGGBBAA form rich text
			// expects.
			return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", tColor.r, tColor.g, tColor.b, tColor.a);
		}

		/// <summary>
		/// Clear output
		/// </summary>
		public virtual void clear()
		{
			this.text = string.Empty;

			if(!object.ReferenceEquals(this.textUI, null))
				this.textUI.text = this.text;
			
			if(!object.ReferenceEquals(this.textMesh, null))
				this.textMesh.text = this.text;
		}
	}
}
