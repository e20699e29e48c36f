/*
 * Keeps a named note's text, stores it as a DER sequence of two UTF-8 strings, and lets
 * uncommitted text edits be accepted by Commit or undone by Revert.
 */
namespace cz.ralnoria.telvator.safe
{
  using System.Text;

  using Org.BouncyCastle.Asn1;

  internal class OKsafeRecordNote : OKsafeRecord, INoteRecord
  {
    /// <summary>
    /// Text as of the last commit; null when no edit is pending.
    /// </summary>
    private string textToRevert;

    private string text;
    public string Text
    {
      get { return text; }
      set
      {
        // Only the first edit after a commit saves the old text, so Revert undoes all edits since
        // then.
        if (textToRevert == null)
          textToRevert = text;

        text = value;
      }
    }

    internal OKsafeRecordNote(string name)
      : base(name)
    {
      Text = "";
    }

    internal OKsafeRecordNote(DerSequence seq)
      : base("")
    {
      this.name = (seq[0] as DerUtf8String).GetString();
      // Reads name then text, the order ToAsn1Object writes, and sets the field directly so no
      // revert point is recorded.
      this.text = (seq[1] as DerUtf8String).GetString();
    }

    public override Asn1Object ToAsn1Object()
    {
      Asn1EncodableVector vec = new Asn1EncodableVector();
      vec.Add(
        new DerUtf8String(Name),
        new DerUtf8String(Text)
        );
      return new DerSequence(vec);
    }

    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();

      sb.AppendFormat("  Name: '{0}' Note: '{1}'", Name, Text);

      return sb.ToString();
    }

    public override void Commit()
    {
      base.Commit();
      textToRevert = null;
    }

    public override void Revert()
    {
      base.Revert();
      if (textToRevert != null)
      {
        text = textToRevert;
        textToRevert = null;
      }
    }
  }
}
