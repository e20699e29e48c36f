/*
 * Exception that keeps a CTLLayerNative.ErrorCode and builds its message from the given function
 * name plus the code's name and lowercase hex value.
 */
using System;

namespace cz.ralnoria.telvator.utils
{
public class CTLLayerException : System.Exception {
  public CTLLayerNative.ErrorCode ErrorCode {
    get;
    private set;
  }

  public CTLLayerException (String functionName, CTLLayerNative.ErrorCode errCode) :
    base (string.Format("CTLLayerException in {0}() ({1} 0x{2})",
      functionName, errCode.ToString(), ((uint)errCode).ToString("x2")))
  {
    ErrorCode = errCode;
  }

}

}
