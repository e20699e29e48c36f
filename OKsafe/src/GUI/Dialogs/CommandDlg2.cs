/*
 * A modal WinForms dialog that builds a command as an ordered list of key tokens and text entries.
 * The string constructor parses an incoming key string into UserKey entries in lbKeys.
 * lbAvaliableKeys offers a "Text" template plus the tokens from CommandKeyManager.UserKeyGroup,
 * and clones of these are added to lbKeys. The add, remove, move, edit and clear buttons change
 * lbKeys, and UpdateGUI enables the buttons that fit the current lists and selections. After the
 * dialog closes with OK, the caller reads UserKeys to get the serialized string back.
 */
namespace cz.ralnoria.telvator.safe.GUI.Dialogs
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Text;
  using System.Windows.Forms;

  public class CommandDlg2 : Form
  {
    /// <summary>
    /// InitializeComponent never assigns this, so it stays null and Dispose skips it.
    /// </summary>
    private IContainer components;
    private Panel panel1;
    /// <summary>
    /// Holds templates only: btnAdd stores clones of these, so the entries here are never moved or
    /// edited.
    /// </summary>
    private ListBox lbAvaliableKeys;
    private Button btnRemove;
    private Button btnAdd;
    private Button btnClear;
    private Button btnOK;
    private Button btnCancel;
    /// <summary>
    /// The command being built; item order here is the order UserKeys writes.
    /// </summary>
    private ListBox lbKeys;
    private Button btnDown;
    private Button btnUP;
    private Button btnEdit;
    private Label lblDescription;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();

      base.Dispose(disposing);
    }

    /// <summary>
    /// Sizes, positions and texts come from the form's resources through ApplyResources. Both list
    /// boxes share lbKeys_SelectedIndexChanged, so a selection change in either one refreshes the
    /// buttons and the description. Cancel closes through its DialogResult, while OK goes through
    /// btnOK_Click.
    /// </summary>
    private void InitializeComponent()
    {
      GroupBox groupBox1;
      ComponentResourceManager resources = new ComponentResourceManager(typeof(CommandDlg2));
      this.lblDescription = new Label();
      this.panel1 = new Panel();
      this.btnEdit = new Button();
      this.btnDown = new Button();
      this.btnUP = new Button();
      this.lbKeys = new ListBox();
      this.btnRemove = new Button();
      this.btnAdd = new Button();
      this.btnClear = new Button();
      this.lbAvaliableKeys = new ListBox();
      this.btnOK = new Button();
      this.btnCancel = new Button();
      groupBox1 = new GroupBox();
      Label label1 = new Label();
      groupBox1.SuspendLayout();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      groupBox1.AccessibleDescription = null;
      groupBox1.AccessibleName = null;
      resources.ApplyResources(groupBox1, "groupBox1");
      groupBox1.BackgroundImage = null;
      groupBox1.Controls.Add(this.lblDescription);
      groupBox1.Font = null;
      groupBox1.Name = "groupBox1";
      groupBox1.TabStop = false;
      // 
      // lblDescription
      // 
      this.lblDescription.AccessibleDescription = null;
      this.lblDescription.AccessibleName = null;
      resources.ApplyResources(this.lblDescription, "lblDescription");
      this.lblDescription.Font = null;
      this.lblDescription.Name = "lblDescription";
      // 
      // label1
      // 
      label1.AccessibleDescription = null;
      label1.AccessibleName = null;
      resources.ApplyResources(label1, "label1");
      label1.Font = null;
      label1.Name = "label1";
      // 
      // panel1
      // 
      this.panel1.AccessibleDescription = null;
      this.panel1.AccessibleName = null;
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.BackgroundImage = null;
      this.panel1.Controls.Add(this.btnEdit);
      this.panel1.Controls.Add(this.btnDown);
      this.panel1.Controls.Add(this.btnUP);
      this.panel1.Controls.Add(this.lbKeys);
      this.panel1.Controls.Add(this.btnRemove);
      this.panel1.Controls.Add(this.btnAdd);
      this.panel1.Controls.Add(this.btnClear);
      this.panel1.Controls.Add(this.lbAvaliableKeys);
      this.panel1.Font = null;
      this.panel1.Name = "panel1";
      // 
      // btnEdit
      // 
      this.btnEdit.AccessibleDescription = null;
      this.btnEdit.AccessibleName = null;
      resources.ApplyResources(this.btnEdit, "btnEdit");
      this.btnEdit.BackgroundImage = null;
      this.btnEdit.Font = null;
      this.btnEdit.Name = "btnEdit";
      this.btnEdit.UseVisualStyleBackColor = true;
      this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
      // 
      // btnDown
      // 
      this.btnDown.AccessibleDescription = null;
      this.btnDown.AccessibleName = null;
      resources.ApplyResources(this.btnDown, "btnDown");
      this.btnDown.BackgroundImage = null;
      this.btnDown.Font = null;
      this.btnDown.Name = "btnDown";
      this.btnDown.UseVisualStyleBackColor = true;
      this.btnDown.Click += new EventHandler(this.btnDown_Click);
      // 
      // btnUP
      // 
      this.btnUP.AccessibleDescription = null;
      this.btnUP.AccessibleName = null;
      resources.ApplyResources(this.btnUP, "btnUP");
      this.btnUP.BackgroundImage = null;
      this.btnUP.Font = null;
      this.btnUP.Name = "btnUP";
      this.btnUP.UseVisualStyleBackColor = true;
      this.btnUP.Click += new EventHandler(this.btnUP_Click);
      // 
      // lbKeys
      // 
      this.lbKeys.AccessibleDescription = null;
      this.lbKeys.AccessibleName = null;
      this.lbKeys.AllowDrop = true;
      resources.ApplyResources(this.lbKeys, "lbKeys");
      this.lbKeys.BackgroundImage = null;
      this.lbKeys.Font = null;
      this.lbKeys.FormattingEnabled = true;
      this.lbKeys.Name = "lbKeys";
      this.lbKeys.SelectedIndexChanged += new EventHandler(this.lbKeys_SelectedIndexChanged);
      this.lbKeys.DoubleClick += new EventHandler(this.lbKeys_DoubleClick);
      // 
      // btnRemove
      // 
      this.btnRemove.AccessibleDescription = null;
      this.btnRemove.AccessibleName = null;
      resources.ApplyResources(this.btnRemove, "btnRemove");
      this.btnRemove.BackgroundImage = null;
      this.btnRemove.Font = null;
      this.btnRemove.Name = "btnRemove";
      this.btnRemove.UseVisualStyleBackColor = true;
      this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
      // 
      // btnAdd
      // 
      this.btnAdd.AccessibleDescription = null;
      this.btnAdd.AccessibleName = null;
      resources.ApplyResources(this.btnAdd, "btnAdd");
      this.btnAdd.BackgroundImage = null;
      this.btnAdd.Font = null;
      this.btnAdd.Name = "btnAdd";
      this.btnAdd.UseVisualStyleBackColor = true;
      this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
      // 
      // btnClear
      // 
      this.btnClear.AccessibleDescription = null;
      this.btnClear.AccessibleName = null;
      resources.ApplyResources(this.btnClear, "btnClear");
      this.btnClear.BackgroundImage = null;
      this.btnClear.Font = null;
      this.btnClear.Name = "btnClear";
      this.btnClear.UseVisualStyleBackColor = true;
      this.btnClear.Click += new EventHandler(this.btnClear_Click);
      // 
      // lbAvaliableKeys
      // 
      this.lbAvaliableKeys.AccessibleDescription = null;
      this.lbAvaliableKeys.AccessibleName = null;
      resources.ApplyResources(this.lbAvaliableKeys, "lbAvaliableKeys");
      this.lbAvaliableKeys.BackgroundImage = null;
      this.lbAvaliableKeys.Font = null;
      this.lbAvaliableKeys.FormattingEnabled = true;
      this.lbAvaliableKeys.Name = "lbAvaliableKeys";
      this.lbAvaliableKeys.SelectedIndexChanged += new EventHandler(this.lbKeys_SelectedIndexChanged);
      this.lbAvaliableKeys.DoubleClick += new EventHandler(this.lbAvaliableKeys_DoubleClick);
      // 
      // btnOK
      // 
      this.btnOK.AccessibleDescription = null;
      this.btnOK.AccessibleName = null;
      resources.ApplyResources(this.btnOK, "btnOK");
      this.btnOK.BackgroundImage = null;
      this.btnOK.Font = null;
      this.btnOK.Name = "btnOK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new EventHandler(this.btnOK_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.AccessibleDescription = null;
      this.btnCancel.AccessibleName = null;
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.BackgroundImage = null;
      this.btnCancel.DialogResult = DialogResult.Cancel;
      this.btnCancel.Font = null;
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // CommandDlg2
      // 
      this.AcceptButton = this.btnOK;
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Dpi;
      this.BackgroundImage = null;
      this.CancelButton = this.btnCancel;
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(label1);
      this.Controls.Add(groupBox1);
      this.Controls.Add(this.panel1);
      this.Font = null;
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.Icon = null;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "CommandDlg2";
      groupBox1.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    /// <summary>
    /// The string is rebuilt from lbKeys on each read, so it reflects any edits made since the last
    /// read.
    /// </summary>
    public string UserKeys
    {
      get
      {
        // Each key's ToString is appended as is, while text entries have their braces escaped as
        // "{{}" and "{}}" so that ParseUserKeys reads them back as literal characters. The
        // temporary marker stops the "{" replacement from being rewritten by the "}" replacement.
        StringBuilder s = new StringBuilder();
        // The cast holds because every item added to lbKeys is a UserKey.
        foreach (UserKey key in this.lbKeys.Items)
        {
          if (key.IsText)
            s.Append(key.TextValue.Replace("{", "^**&´~`°`°^").Replace("}", "{}}")).Replace("^**&´~`°`°^", "{{}");
          else
            s.Append(key.ToString());
        }

        return s.ToString();
      }
    }

    /// <summary>
    /// The chained constructor loads the available keys first, and then the parsed entries fill
    /// lbKeys.
    /// </summary>
    public CommandDlg2(String userKeys)
      : this()
    {
      // BeginUpdate defers redrawing while the parsed entries are added one by one.
      lbKeys.BeginUpdate();
      lbKeys.Items.Clear();
      foreach (UserKey key in ParseUserKeys(userKeys))
        lbKeys.Items.Add(key);
      lbKeys.EndUpdate();

      // Runs again because the parameterless constructor's call saw an empty lbKeys.
      this.UpdateGUI();
    }

    public CommandDlg2()
    {
      InitializeComponent();

      // Must come before UpdateGUI, which reads lbAvaliableKeys' selection and items.
      this.LoadAvaliableKeys();

      this.UpdateGUI();
    }

    private void LoadAvaliableKeys()
    {
      lbAvaliableKeys.BeginUpdate();
      lbAvaliableKeys.Items.Clear();
      // The "Text" template is always index 0 and is the only template with IsText set.
      lbAvaliableKeys.Items.Add(new CommandDlg2.UserKey("Text", true));
      foreach (List<string> item in CommandKeyManager.UserKeyGroup)
      {
        // The two brace escape tokens are skipped, since literal braces are typed inside a Text
        // entry and escaped by UserKeys.
        foreach (string key in item)
          if (key != "{{}" && key != "{}}")
            lbAvaliableKeys.Items.Add(new CommandDlg2.UserKey(key, false));
      }
      lbAvaliableKeys.EndUpdate();
    }

    private void lbAvaliableKeys_DoubleClick(object sender, EventArgs e)
    {
      // PerformClick raises Click only while btnAdd is enabled, so a double-click with nothing
      // selected adds nothing.
      btnAdd.PerformClick();
    }

    private void btnClear_Click(object sender, EventArgs e)
    {
      // With the list empty, UpdateGUI disables Clear, Remove, the move buttons and Edit.
      lbKeys.Items.Clear();
      this.UpdateGUI();
    }

    private void btnAdd_Click(object sender, EventArgs e)
    {
      // Assumes a selection, which UpdateGUI ensures by enabling btnAdd only when one exists.
      if (((CommandDlg2.UserKey)lbAvaliableKeys.SelectedItem).IsText)
      {
        // Created without text, so the user starts from an empty field.
        CommandEditTextDlg dlg = new CommandEditTextDlg();
        if (dlg.ShowDialog(this) == DialogResult.OK)
        {
          // A clone is stored so that editing an entry never changes the template in the available
          // list.
          CommandDlg2.UserKey key = ((CommandDlg2.UserKey)lbAvaliableKeys.SelectedItem).Clone() as CommandDlg2.UserKey;
          key.TextValue = dlg.InsertedText;
          lbKeys.Items.Add(key);
        }
        dlg.Dispose();
        // A cancelled text adds no entry, so the selection stays where it was.
        if (dlg.DialogResult != DialogResult.OK)
          return;
      }
      else
        lbKeys.Items.Add(((CommandDlg2.UserKey)lbAvaliableKeys.SelectedItem).Clone());

      // Selects the new entry so that the move and edit buttons act on it.
      lbKeys.SelectedIndex = lbKeys.Items.Count - 1;

      this.UpdateGUI();
    }

    private void btnRemove_Click(object sender, EventArgs e)
    {
      if (lbKeys.SelectedIndex >= 0)
      {
        // Example: removing index 2 of 3 items leaves 2, and Math.Min(2, 1) selects index 1, the
        // new last item. Removing the only item selects -1, meaning no selection.
        int index = lbKeys.SelectedIndex;
        lbKeys.Items.RemoveAt(index);
        lbKeys.SelectedIndex = Math.Min(index, lbKeys.Items.Count - 1);
        this.UpdateGUI();
      }
    }

    private void btnUP_Click(object sender, EventArgs e)
    {
      // Index 0 has nothing above it, so the first item cannot move up.
      if (lbKeys.SelectedIndex >= 1)
      {
        lbKeys.BeginUpdate();
        object item = lbKeys.SelectedItem;
        // Example: with X selected at 2 and Y at 1, slot 2 gets Y and slot 1 gets X, and the
        // selection then moves to 1 so it stays on X.
        lbKeys.Items[lbKeys.SelectedIndex] = lbKeys.Items[lbKeys.SelectedIndex - 1];
        lbKeys.Items[lbKeys.SelectedIndex - 1] = item;
        lbKeys.SelectedIndex--;
        lbKeys.EndUpdate();
      }
    }

    private void btnDown_Click(object sender, EventArgs e)
    {
      // With 4 items, indices 0 to 2 pass this test; the last one, 3, fails because 3 <= 2 is
      // false.
      if (lbKeys.SelectedIndex <= (lbKeys.Items.Count - 2))
      {
        lbKeys.BeginUpdate();
        object item = lbKeys.SelectedItem;
        lbKeys.Items[lbKeys.SelectedIndex] = lbKeys.Items[lbKeys.SelectedIndex + 1];
        lbKeys.Items[lbKeys.SelectedIndex + 1] = item;
        // Moving the selection along with the item keeps the same entry selected after the swap.
        lbKeys.SelectedIndex++;
        lbKeys.EndUpdate();
      }
    }

    /// <summary>
    /// Called after list or selection changes; it only sets Enabled flags and the description and
    /// never changes either list.
    /// </summary>
    private void UpdateGUI()
    {
      this.btnClear.Enabled = lbKeys.Items.Count > 0;

      this.btnAdd.Enabled = lbAvaliableKeys.SelectedIndex >= 0;
      this.btnRemove.Enabled = lbKeys.SelectedIndex >= 0;
      this.btnUP.Enabled = lbKeys.SelectedIndex >= 1;
      // Same bound as btnDown_Click, plus a check that something is selected.
      this.btnDown.Enabled = lbKeys.SelectedIndex >= 0 && lbKeys.SelectedIndex <= (lbKeys.Items.Count - 2);
      this.btnEdit.Enabled = lbKeys.SelectedItem != null && ((UserKey)lbKeys.SelectedItem).IsText;
      // The description follows the available list, so it explains the key about to be added.
      this.lblDescription.Text = lbAvaliableKeys.SelectedItem != null ? ((CommandDlg2.UserKey)lbAvaliableKeys.SelectedItem).Description : "";
    }

    private void lbKeys_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.UpdateGUI();
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      // Makes ShowDialog return OK, after which the caller is expected to read UserKeys.
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    private void lbKeys_DoubleClick(object sender, EventArgs e)
    {
      // Only text entries can be edited, because btnEdit is disabled for other keys and
      // PerformClick then does nothing.
      btnEdit.PerformClick();
    }

    private void btnEdit_Click(object sender, EventArgs e)
    {
      if (this.lbKeys.SelectedItem != null && ((UserKey)this.lbKeys.SelectedItem).IsText)
      {
        // The edit dialog is prefilled with the entry's current text.
        CommandEditTextDlg dlg = new CommandEditTextDlg(((UserKey)this.lbKeys.SelectedItem).TextValue);
        if (dlg.ShowDialog(this) == DialogResult.OK)
        {
          (this.lbKeys.SelectedItem as CommandDlg2.UserKey).TextValue = dlg.InsertedText;
          // Changing TextValue alone does not redraw the row, so the item is reassigned to show
          // the new text.
          UpdateListBoxItem(this.lbKeys, this.lbKeys.SelectedItem);
        }
        dlg.Dispose();
      }
    }

    #region Supplemental functions

    /// <summary>
    /// Reads a key string into entries, so userKeys must not be null. Outside a key, "{{}" becomes
    /// a literal '{' and "{}}" a literal '}'. Any other '{' ends the pending text and opens a key
    /// token.
    /// </summary>
    private static CommandDlg2.UserKey[] ParseUserKeys(String userKeys)
    {
      // Text runs and key tokens are added in the order they appear, so order is kept across a
      // round trip.
      List<CommandDlg2.UserKey> userKeyList = new List<CommandDlg2.UserKey>();

      StringBuilder actKey = new StringBuilder();
      // True from an opening '{' until its closing '}', while actKey holds the token being built.
      bool keyParsing = false;
      for (int i = 0; i < userKeys.Length; i++)
      {
        char c = userKeys[i];

        // Inside an open key, a '{' falls through to the else branch as an ordinary character.
        if (c == '{' && !keyParsing)
        {
          // Example: at "{{}", the '{' is added as text and i skips past the two following
          // characters.
          if ((i + 2) < userKeys.Length && userKeys[i + 1] == '{' && userKeys[i + 2] == '}')
          {
            actKey.Append('{');
            keyParsing = false;
            i = i + 2;
            continue;
          }

          if ((i + 2) < userKeys.Length && userKeys[i + 1] == '}' && userKeys[i + 2] == '}')
          {
            actKey.Append('}');
            keyParsing = false;
            i = i + 2;
            continue;
          }

          // Text runs are trimmed, and runs that are blank are dropped, so surrounding spaces are
          // not kept.
          if (actKey.ToString().Trim() != "")
            userKeyList.Add(new CommandDlg2.UserKey("Text", actKey.ToString().Trim()));

          // The new token starts with its '{', so the stored Type includes both braces, as in
          // "{Enter}".
          actKey = new StringBuilder();
          actKey.Append(c);
          keyParsing = true;

          continue;
        }
        else if (c == '}' && keyParsing == true)
        {
          // The closing brace is added before the check, so IsValidUserKey sees the full token.
          actKey.Append(c);
          keyParsing = false;

          // Tokens that CommandKeyManager rejects are discarded without an error.
          if (actKey.ToString() != "" && CommandKeyManager.IsValidUserKey(actKey.ToString()))
            userKeyList.Add(new CommandDlg2.UserKey(actKey.ToString().Trim(), false));

          actKey = new StringBuilder();
          continue;
        }
        else
        {
          // Builds either plain text or the inside of a token, depending on keyParsing.
          actKey.Append(c);
          continue;
        }
      }

      // An unclosed key at the end is dropped. For example, "ab{{}c{Enter}" gives the text "ab{c"
      // and then the key "{Enter}".
      if (actKey.ToString().Trim() != "" && !keyParsing)
        userKeyList.Add(new CommandDlg2.UserKey("Text", actKey.ToString().Trim()));

      return userKeyList.ToArray();
    }

    /// <summary>
    /// Assigning the same object back to its slot makes the ListBox read ToString again and show
    /// the edited text. The selection is saved and then restored around the update.
    /// </summary>
    private static void UpdateListBoxItem(ListBox lb, object item)
    {
      // UserKey does not override Equals, so IndexOf finds this exact object.
      int itemIndex = lb.Items.IndexOf(item);
      int selectedItem = lb.SelectedIndex;
      lb.BeginUpdate();
      try
      {
        // Clearing first means the reassignment runs with no item selected, and the saved index is
        // applied afterwards.
        lb.ClearSelected();
        lb.Items[itemIndex] = item;
        lb.SelectedIndex = selectedItem;
      }
      finally
      {
        lb.EndUpdate();
      }
    }

    #endregion Supplemental functions

    /// <summary>
    /// Type is the token, such as "{Enter}", or "Text" for typed text. Text entries show and
    /// serialize as TextValue, and all others as Type.
    /// </summary>
    private class UserKey : ICloneable
    {
      /// <summary>
      /// For tokens this is the braced string, and for text entries it is always "Text".
      /// </summary>
      public String Type { get; private set; }
      public Boolean IsText { get; private set; }
      /// <summary>
      /// Settable so that btnAdd and btnEdit can store the typed text.
      /// </summary>
      public String TextValue { get; set; }
      /// <summary>
      /// Shown in lblDescription when the template is selected in lbAvaliableKeys.
      /// </summary>
      public String Description { get; private set; }

      /// <summary>
      /// Builds the lookup table anew for each instance and keeps only the matching description.
      /// </summary>
      private UserKey(string type)
      {
        this.Type = type;

        // Add throws if two resource-built tokens are equal, so the localized key names must stay
        // distinct.
        Dictionary<String, String> descriptions = new Dictionary<string, string>();
        descriptions.Add("Text", Properties.Resources.CommandDlg2_DescKey_Text);
        descriptions.Add("{Alt}", Properties.Resources.CommandDlg2_DescKey_Alt);
        descriptions.Add("{Ctrl}", Properties.Resources.CommandDlg2_DescKey_Ctrl);
        descriptions.Add("{Shift}", Properties.Resources.CommandDlg2_DescKey_Shift);
        descriptions.Add("{Enter}", Properties.Resources.CommandDlg2_DescKey_Enter);
        descriptions.Add("{Login}", Properties.Resources.CommandDlg2_DescKey_Login);
        // Arrow, password, space and title tokens use localized names from the resources, wrapped
        // in braces.
        descriptions.Add("{" + Properties.Resources.CommandKeyManager_Down + "}", Properties.Resources.CommandDlg2_DescKey_Down);
        descriptions.Add("{" + Properties.Resources.CommandKeyManager_Left + "}", Properties.Resources.CommandDlg2_DescKey_Left);
        descriptions.Add("{" + Properties.Resources.CommandKeyManager_Right + "}", Properties.Resources.CommandDlg2_DescKey_Right);
        descriptions.Add("{" + Properties.Resources.CommandKeyManager_Up + "}", Properties.Resources.CommandDlg2_DescKey_Up);
        descriptions.Add("{" + Properties.Resources.CommandKeyManager_Password + "}", Properties.Resources.CommandDlg2_DescKey_Password);
        descriptions.Add("{" + Properties.Resources.CommandKeyManager_Space + "}", Properties.Resources.CommandDlg2_DescKey_Space);
        descriptions.Add("{" + Properties.Resources.CommandKeyManager_Title + "}", Properties.Resources.CommandDlg2_DescKey_Title);

        // Unknown tokens get the common description with their braces removed, so "{X}" is
        // formatted with "X".
        this.Description = descriptions.ContainsKey(type)
          ? descriptions[type]
          : String.Format(Properties.Resources.CommandDlg2_CommonKeyDescription,
            type.Replace("{", "").Replace("}", ""));
      }

      /// <summary>
      /// Used for the templates and for parsed tokens; parsed tokens pass false, so TextValue is
      /// not used for them.
      /// </summary>
      public UserKey(string type, bool isText)
        : this(type)
      {
        this.IsText = isText;
        // For the "Text" template, TextValue stays "Text" until btnAdd replaces it.
        this.TextValue = type;
      }

      /// <summary>
      /// Used by ParseUserKeys for text runs, with type "Text", so they get the Text description.
      /// </summary>
      public UserKey(string type, string textValue)
        : this(type)
      {
        this.IsText = true;
        this.TextValue = textValue;
      }

      /// <summary>
      /// ListBox shows each item through ToString, and UserKeys uses it for non-text entries.
      /// </summary>
      public override string ToString()
      {
        return this.IsText ? this.TextValue : this.Type;
      }

      /// <summary>
      /// Copies the fields directly and skips the description lookup, since Description is already
      /// known.
      /// </summary>
      private UserKey(CommandDlg2.UserKey origin)
      {
        this.Type = origin.Type;
        this.IsText = origin.IsText;
        this.TextValue = origin.TextValue;
        this.Description = origin.Description;
      }

      /// <summary>
      /// All fields are strings, which are immutable, so the clone can be edited without changing
      /// the template.
      /// </summary>
      public object Clone()
      {
        return new UserKey(this);
      }
    }
  }
}
