/*
 * Static helpers that show modal message boxes for errors and yes/no questions, with captions
 * taken from the resources. The overloads with extra arguments format the message through
 * String.Format first. The validation helpers join a validator's errors or warnings onto a
 * heading, then either show them as an error or ask whether to ignore them.
 */
using System;
using System.Windows.Forms;
using cz.ralnoria.telvator.disk;
using cz.ralnoria.telvator.disk.core;

namespace cz.ralnoria.telvator.disk.gui
{
	internal class Error
	{
		/// <summary>
		/// Private, so the class is used only through its static methods.
		/// </summary>
		private Error()
		{
		}
		
		public static void show(String message)
		{
			MessageBox.Show(message, Properties.Resources.errCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		
		public static void show(OKdiskException e)
		{
			show(e.Message);
		}
		
		public static void show(String message, Object p1) {
			show(String.Format(message, p1));
		}
		public static void show(String message, Object p1, Object p2) {
			show(String.Format(message, p1, p2));
		}
		
		public static bool ask(String message) {
			return MessageBox.Show(message, Properties.Resources.confirmCaption,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}
		
		public static bool ask(String message, Object p1) {
			return ask(String.Format(message, p1));
		}

		public static void showValidationErrors(Validator v) {
			show(formatValidation(Properties.Resources.certErrors, v.errors));
		}
		
		public static bool showValidationWarnings(Validator v) {
			return ask(formatValidation(Properties.Resources.certWarnings, v.warnings) +
				Properties.Resources.certIgnore);
		}
		
		/// <summary>
		/// Each entry is appended after certSeparator, so an empty array leaves only the heading;
		/// two entries give heading, separator, first, separator, second.
		/// </summary>
		private static String formatValidation(String message, String[] errors)
		{
			String result = message;
			foreach (String s in errors) {
				result += Properties.Resources.certSeparator + s;
			}
			return result;
		}
	}
}
