using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Types out dialogue text one visible character at a time, page by page, keeping rich-text tags
/// balanced so each partial string is valid markup.
/// </summary>
public class Dialogue : Cydetec.CydetecBehaviour
{
    /// <summary>
    /// テキスト変更時のコールバック
    /// </summary>
    private DialogueCallback TextChanged;

    // プロパティ（ダイアログ部）
    #region Property
    /// <summary>
    /// ダイアログテキスト
    /// </summary>
    private string OriginalText { get; set; }

    /// <summary>
    /// ダイアログ本文（タグ無）
    /// </summary>
    private string TextBody { get; set; }

    /// <summary>
    /// 閉じタグ
    /// </summary>
    private string CloseTags { get; set; }

    /// <summary>
    /// 表示位置インデックス
    /// </summary>
    private int TextIndex { get; set; }

    /// <summary>
    /// ページ
    /// </summary>
    private string[] PageTexts { get; set; }

    /// <summary>
    /// 表示中のテキスト（閉じタグ付き）
    /// </summary>
    public string Text { get { return TextBody + CloseTags; } }

    /// <summary>
    /// ページ
    /// </summary>
    public int Page { get; private set; }

    /// <summary>
    /// ページ数
    /// </summary>
    public int MaxPage { get { return PageTexts.Length; } }

    /// <summary>
    /// 次のページがあるか
    /// </summary>
    public bool HasNext { get { return Page < MaxPage - 1; } }
    #endregion

    /// <summary>
    /// 文字更新の間隔
    /// </summary>
    private float UpdateTime { get; set; }

    /// <summary>
    /// ウェイト時間
    /// </summary>
    private float WaitTime { get; set; }

    /// <summary>
    /// <wait> 検出用の正規表現
    /// </summary>
    private static readonly Regex WaitRegex = new Regex(@"<wait=(?<num>[0-9]*[.]*[0-9]*)[/]>");

    /// <summary>
    /// ページ終わり
    /// </summary>
    private static readonly string PageTag = "<page/>";

    /// <summary>
    /// ダイアログ作成
    /// </summary>
    /// <param name="text">Text.</param>
    /// <param name="time">Time.</param>
    /// <param name="textChanged">Text changed.</param>
    public static Dialogue CreateDialogue(string text, float time, DialogueCallback textChanged)
    {
        // The callback must be set before Init, because Init calls it at once for empty text.
        Dialogue dialog = new GameObject("Dialogue").AddComponent<Dialogue>();
        dialog.TextChanged = textChanged;
        dialog.Init(text, time);
        return dialog;
    }

	void Start ()
    {
        // Typing starts on Start, so the first page begins on the next frame rather than inside
        // CreateDialogue.
        StartCoroutine(UpdateText());
	}

    /// <summary>
    /// 次のページへ
    /// </summary>
    public void Next()
    {
        // On the last page this does nothing; callers check HasNext to end the dialogue.
        if (Page < MaxPage - 1)
        {
            Page++;

            // Stops the coroutine still typing the old page before state is reset, so two typers
            // never append to TextBody.
            StopAllCoroutines();

            TextIndex = 0;
            TextBody = CloseTags = string.Empty;
			// Clears the displayed text first, with isPageCompleted false, so the window does not
			// treat the empty page as finished.
			TextChanged (this, string.Empty, false);
            OriginalText = PageTexts[Page];
            StartCoroutine(UpdateText());
        }
    }

    /// <summary>
    /// ダイアログ
    /// </summary>
    private IEnumerator UpdateText()
    {
        // 次のページへ行く時は index を 0 にしておくこと
        while (TextIndex < OriginalText.Length)
        {
            // A zero interval means no delay, so the whole page comes out at once.
            if (UpdateTime > 0)
            {
                yield return new WaitForSeconds(UpdateTime);
            }

            int start = TextIndex;
            bool typed = false;
            for (int i = start; i < OriginalText.Length; i++)
            {
                if (OriginalText[i] == '<')
                {
                    // Assumes every '<' has a matching '>'; with none, end is -1 and Substring
                    // gets a negative length.
                    int end = OriginalText.IndexOf('>', i + 1);
                    if (ParseTag(OriginalText.Substring(i, end - i + 1)))
                    {
                        i = end;    // 読み込んだ部分を飛ばす
                    }
                    else
                    {
                        // close tag ウェイト
                        if (WaitTime > 0)
                        {
                            yield return new WaitForSeconds(WaitTime);
                            WaitTime = 0;
                        }
                        // A wait tag is consumed without adding text; reaching the end here still
                        // has to report completion, since no visible character follows.
                        TextIndex = end + 1;    // 読み込んだ部分を飛ばす
                        i = end;

                        if (TextIndex >= OriginalText.Length)
                        {
                            TextChanged(this, Text, TextIndex == OriginalText.Length);
                        }
                    }
                }
                else if (OriginalText[i] == '\n')
                {
                    // Newlines are added without moving TextIndex, so they go out together with
                    // the next visible character.
                    TextBody += OriginalText[i];    // 改行だけ次ページとかに持ち越さない
                }
                else
                {
                    TextBody += OriginalText[i];
                    TextIndex = i + 1;      // 次の文字位置へ
                    // Each visible character reports the full text plus pending close tags;
                    // completion is true only on the page's last character.
                    TextChanged(this, Text, TextIndex == OriginalText.Length);
                    typed = true;
                    break;
                }
            }
            // Only tags and newlines were left: the page is complete.
            if (!typed && TextIndex < OriginalText.Length)
            {
                TextIndex = OriginalText.Length;
                TextChanged(this, Text, true);
            }
        }
    }

    /// <summary>
    /// ダイアログ変数初期化
    /// </summary>
    /// <param name="text">Text.</param>
    private void Init(string text, float time)
    {
        Page = 0;
        TextIndex = 0;
		// Drops a newline right after a page tag so the next page does not open with a blank line.
		text = text.Replace(PageTag + "\n", PageTag);
        UpdateTime = time;
        TextBody = CloseTags = string.Empty;
        if (!string.IsNullOrEmpty(text))
        {
            // RemoveEmptyEntries means consecutive page tags make no empty pages; text of only
            // page tags leaves the array empty and PageTexts[0] throws.
            PageTexts = text.Split(new string[] { PageTag }, StringSplitOptions.RemoveEmptyEntries);
        }
        else
        {
            PageTexts = new string[] { string.Empty };
            // Empty text is reported complete at once, since the coroutine loop never runs.
            TextChanged(this, string.Empty, true);
        }
        OriginalText = PageTexts[0];
    }

    /// <summary>
    /// 閉じ <font> <size> タグ追加
    /// </summary>
    /// <param name="tag"></param>
    void AddTag(string tag)
    {
        // Turns an opening tag into its closer, e.g. "<color=#fff>" becomes "</color>", and "<b>"
        // becomes "</b>".
        tag = tag.Replace("<", "</");
        int num = tag.IndexOf("=");
        string close = num >= 0 ? tag.Substring(0, num) + ">" : tag;
        // Prepended so closers come out in reverse order of opening and nesting stays valid.
        CloseTags = close + CloseTags;
    }

    /// <summary>
    /// 閉じ <font> <size> タグ削除
    /// </summary>
    /// <param name="tag"></param>
    void RemoveTag(string tag)
    {
        int index = CloseTags.IndexOf(tag);
        if (index >= 0)
        {
            CloseTags = CloseTags.Remove(index, tag.Length);
        }
    }

    /// <summary>
    /// タグの解析
    /// </summary>
    /// <param name="tag">解析するタグ</param>
    /// <returns>タグだったら true</returns>
    private bool ParseTag(string tag)
    {
        if (WaitRegex.IsMatch(tag))
        {
            var m = WaitRegex.Match(tag);
            // Invariant culture so "1.5" parses the same in every locale; an empty capture such as
            // "<wait=/>" throws FormatException.
            this.WaitTime = float.Parse(m.Groups["num"].Captures[0].Value, CultureInfo.InvariantCulture);
            // Returns false so UpdateText treats it as a pause point, not markup to print.
            return false;
        }

        TextBody += tag;
        // Checks the second character for '/', so a tag must be at least two characters long.
        if (tag[1] != '/')
        {
            // 閉じ <font> <size> タグ追加
            AddTag(tag);
        }
        else
        {
            // 閉じ <font> <size> タグ削除
            RemoveTag(tag);
        }
        
        return true;
    }

    public delegate void DialogueCallback(Dialogue dialogue, string text, bool isPageCompleted);
}
