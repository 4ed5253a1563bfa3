using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Attaching this script to a label will make it act like an old-school RPG type chatter.
/// </summary>

[RequireComponent(typeof(UILabel))]
public class GuideTextTypewriterEffect : MonoBehaviour
{
	/// <summary>
	/// Text still fading in: index is where it starts in mFullText, alpha runs from 0 to 1.
	/// </summary>
	struct FadeEntry
	{
		public int index;
		public string text;
		public float alpha;
	}

	/// <summary>
	/// Set only while onFinished handlers run, so they can tell which effect finished.
	/// </summary>
	public static GuideTextTypewriterEffect current;

	/// <summary>
	/// How long it takes to fade in each character.
	/// </summary>

	public float fadeInTime;

	/// <summary>
	/// Characters per second to type out.
	/// </summary>

	public int charsPerSecond = 20;


	/// <summary>
	/// Delay the on-period by this amount.
	/// </summary>

	public float delayOnPeriod;

	/// <summary>
	/// Delay the on-newline by this amount.
	/// </summary>

	public float delayOnNewLine;

	/// <summary>
	/// Optional scroll view that's used with the dialog.
	/// </summary>

	public UIScrollView scrollView;

	/// <summary>
	/// Whether the full dimensions of the text are preserved while typing out the values. This will prevent its parent
	/// scroll view from jumping around, but will result in the SpringPanel's target positions never getting reached.
	/// </summary>

	public bool keepFullDimensions = false;

	/// <summary>
	/// Event triggered when the chatter finishes revealing all characters.
	/// </summary>

	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UILabel mLabel;
	string mFullText = string.Empty;
	int mCurrentOffset = 0;
	float mNextChar = 0f;
	bool mReset = true;
	bool mActive = false;

	BetterList<FadeEntry> mFade = new BetterList<FadeEntry>();

	/// <summary>
	/// Whether the chatter is currently active.
	/// </summary>

	public bool isActive { get { return mActive; } }

	/// <summary>
	/// Reset the chatter, starting the entire dialog over.
	/// </summary>

	public void ResetToBeginning() { mReset = true; }

	/// <summary>
	/// Force-finish the type-out effect.
	/// </summary>

	public void Finish ()
	{
		// Does nothing when inactive. With a reset pending, the full text is not written, but
		// onFinished still runs.
		if (mActive)
		{
			mActive = false;

			if (!mReset)
			{
				mCurrentOffset = mFullText.Length;
				mFade.Clear();
				mLabel.text = mFullText;
			}

			if (keepFullDimensions && scrollView != null)
			{
				scrollView.UpdatePosition();
			}

			current = this;
			EventDelegate.Execute(onFinished);
			current = null;
		}
	}

	/// <summary>
	/// Enabling restarts the reveal; Update calls Reset on its next frame.
	/// </summary>
	void OnEnable() { mReset = true; mActive = true; }

	/// <summary>
	/// With no text given, types out the label's processedText. Offset and fades are cleared so the
	/// reveal starts from the first character.
	/// </summary>
	public void Reset(string textCont = null)
	{
		mActive = true;
		mLabel = GetComponent<UILabel>();
		if (string.IsNullOrEmpty (textCont)) {
			mFullText = mLabel.processedText;
		} else {
			mFullText = textCont;
		}
		mCurrentOffset = 0;
		mReset = false;
		mFade.Clear();

		if (keepFullDimensions && scrollView != null)
		{
			scrollView.UpdatePosition();
		}
	}

	void Update ()
	{
		if (!mActive)
		{
			return;
		}

		if (mReset)	
		{
			Reset(null);
		}

		if (mCurrentOffset < mFullText.Length && mNextChar <= RealTime.time)
		{
			int charsToPrint = mCurrentOffset;
			// At least 1, so the delay below never divides by zero.
			charsPerSecond = Mathf.Max(1, charsPerSecond);

			// A whole markup symbol is skipped at once, then one visible character, so an encoded
			// tag is never cut in half.
			while (NGUIText.ParseSymbol(mFullText, ref mCurrentOffset)) { }
			++mCurrentOffset;

			// E.g. 20 chars per second gives 0.05 s, plus extra after a line break or sentence
			// end.
			float delay = 1f / charsPerSecond;
			char c = charsToPrint < mFullText.Length ? mFullText[charsToPrint] : '\n';

			if (c == '\n')
			{
				delay += delayOnNewLine;
			}
			else if ((charsToPrint + 1 == mFullText.Length) || (mFullText[charsToPrint + 1] <= ' '))
			{
				if (c == '.')
				{
					// An ellipsis waits three times the period delay.
					if ((charsToPrint + 2 < mFullText.Length) && (mFullText[charsToPrint + 1] == '.' && 
						mFullText[charsToPrint + 2] == '.'))
					{
						delay += (delayOnPeriod * 3f);
						charsToPrint += 2;
					}
					else delay += delayOnPeriod;
				}
				else if (c == '!' || c == '?')
				{
					delay += delayOnPeriod;
				}
			}

			mNextChar = RealTime.time + delay;

			if (fadeInTime != 0f)
			{
				FadeEntry fe ;
				fe =new FadeEntry();
				fe.index = charsToPrint;
				fe.alpha = 0f;
				fe.text = mFullText.Substring(charsToPrint, mCurrentOffset - charsToPrint);
				mFade.Add(fe);
			}
			else
			{
				// "[00]" makes the rest of the text fully transparent so the label keeps its final
				// size.
				mLabel.text = keepFullDimensions ? mFullText.Substring(0, mCurrentOffset) + "[00]" + 
					mFullText.Substring(mCurrentOffset) : mFullText.Substring(0, mCurrentOffset);

				if (!keepFullDimensions && scrollView != null)
				{
					scrollView.UpdatePosition();
				}
				AudioManager.PlaySound(AudioManager.TextFilePath);
			}
		}

		if (mFade.size != 0)
		{
			for (int i = 0; i < mFade.size; )
			{
				FadeEntry fe = mFade[i];
				// E.g. fadeInTime 0.5 reaches alpha 1 after 0.5 s; RealTime keeps fading while the
				// time scale is 0.
				fe.alpha += RealTime.deltaTime / fadeInTime;

				if (fe.alpha < 1f)
				{
					mFade[i] = fe;
					++i;
				}
				else mFade.RemoveAt(i);
			}

			if (mFade.size == 0)
			{
				if (keepFullDimensions)
				{
					mLabel.text = mFullText.Substring(0, mCurrentOffset) + "[00]" + 
						mFullText.Substring(mCurrentOffset);
				}
				else
				{
					mLabel.text = mFullText.Substring(0, mCurrentOffset);
				}
			}
			else
			{
				StringBuilder b = new StringBuilder();

				for (int i = 0; i < mFade.size; ++i)
				{
					FadeEntry fe = mFade[i];
					// Text before the first fading piece is fully opaque; each fading piece gets
					// its own alpha prefix.
					if (i == 0) b.Append(mFullText.Substring(0, fe.index));
					b.Append('[');
					b.Append(NGUIText.EncodeAlpha(fe.alpha));
					b.Append(']');
					b.Append(fe.text);
				}

				if (keepFullDimensions)
				{
					b.Append("[00]");
					b.Append(mFullText.Substring(mCurrentOffset));
				}

				mLabel.text = b.ToString();
			}
		}
		else if (mCurrentOffset == mFullText.Length)
		{
			current = this;
			EventDelegate.Execute(onFinished);
			current = null;

			mActive = false;
		}
	}
}
