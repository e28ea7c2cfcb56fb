using UnityEngine;
using System.Reflection;

public class res_base
{
	/// <summary>
	/// error
	/// </summary>
	public string error;
	
	/// <summary>
	/// エラーの有無
	/// </summary>
	/// <value><c>true</c> if this instance has error; otherwise, <c>false</c>.</value>
	public bool HasError
	{
		get
		{
			// A null or empty error means success.
			return ! string.IsNullOrEmpty(this.error);
		}
	}

	public void Replace(string oldText, string newText)
	{
		// Only public string fields on this object are rewritten. Strings inside nested objects or
		// arrays stay unchanged.
		var fields = this.GetType().GetFields(BindingFlags.Instance|BindingFlags.Public);
		foreach(var field in fields)
		{
			var value = field.GetValue(this);
			if(value is string)
			{
				var newValue = (value as string).Replace(oldText, newText);
				field.SetValue(this, newValue);
			}
		}
	}

	public override string ToString()
	{
		return "error : "+this.error;
	}

	public enum ErrorCode
	{
		/// <summary>
		/// メンテナンス中
		/// </summary>
		Maintenance = -3
	}
}
