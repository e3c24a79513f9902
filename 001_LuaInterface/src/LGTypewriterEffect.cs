using UnityEngine;

/// <summary>
/// Attaching this script to a label will create a typewriter effect, where the label's text will slowly fade in.
/// </summary>

[RequireComponent(typeof(UILabel))]
[AddComponentMenu("NGUI/Effects/Typewriter Effect")]
public class LGTypewriterEffect : TypewriterEffect
{
		/// <summary>
		/// Typewriter effect that can be restarted, skipped to the end or removed at runtime.
		/// </summary>
		public LGTypewriterEffect ()
		{
		}

		/// <summary>
		/// Restarts typing from the first character, rewrapping the current label text with the
		/// label's width divided by its x scale.
		/// </summary>
		public void ReStart ()
		{
				mOffset = 0;
				mNextChar = Time.time;
		
				if (mLabel != null)
						mText = mLabel.font.WrapText (mLabel.text, mLabel.lineWidth / mLabel.cachedTransform.localScale.x, mLabel.maxLineCount, false, UIFont.SymbolStyle.None);
		}

		public void DestroySelf ()
		{
				Destroy (this);
		}

		/// <summary>
		/// Jumps the offset to the full text so the whole text shows at once.
		/// </summary>
		public void EndType ()
		{
				mOffset = mText.Length;
		}
}
