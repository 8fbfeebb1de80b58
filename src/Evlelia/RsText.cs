/*
 * Loads a text asset and splits it into lines that can be read by index. Load reads the asset from
 * Resources and fills the list at once. When the list is empty, GetText first fills it from the
 * asset already held in f_object, then returns the requested line, or null when the index is out
 * of range.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace Evlelia
{
  /// <summary>
  /// テキストリソース.
  /// </summary>
  public class RsText : RsObject
  {
    public List<string> f_textList = new List<string>();

    /// <summary>
    /// 指定行のテキストを返す.
    /// </summary>
    public string GetText(int lineNo)
    {
      if( f_textList.Count == 0 )
      {
        TextAsset asset = (TextAsset)f_object;
        if( asset != null )
        {
          var text = asset.text;
          var work = new StringBuilder();
          // A \r\n pair, a lone \r and a lone \n each end a line; for example "a\r\nb\n" gives
          // "a", "b" and a final empty line, and empty text gives one empty line.
          for( var i = 0; i < text.Length; i++ )
          {
            if( text[i] == '\r' || text[i] == '\n' )
            {
              f_textList.Add( work.ToString() );
              work.Remove( 0, work.Length );
              if( text[i] == '\r' && i + 1 < text.Length && text[i+1] == '\n' )
              {
                i++;
              }
            }
            else
            {
              work.Append( text[i] );
            }
          }
          f_textList.Add( work.ToString() );
        }
      }

      if( 0 <= lineNo && lineNo < f_textList.Count )
      {
        return f_textList[lineNo];
      }
      return null;
    }

    /// <summary>
    /// テキストを読み込む.
    /// </summary>
    public override bool Load( string fileName )
    {
      // Appends to the existing list rather than replacing it, and does not store the asset in
      // f_object.
      TextAsset asset = Resources.Load( fileName, typeof(TextAsset) ) as TextAsset;
      if( asset != null )
      {
        var text = asset.text;
        var work = new StringBuilder();
        for( var i = 0; i < text.Length; i++ )
        {
          if( text[i] == '\r' || text[i] == '\n' )
          {
            f_textList.Add( work.ToString() );
            work.Remove( 0, work.Length );
            if( text[i] == '\r' && i + 1 < text.Length && text[i+1] == '\n' )
            {
              i++;
            }
          }
          else
          {
            work.Append( text[i] );
          }
        }
        f_textList.Add( work.ToString() );
        return true;
      }
      return false;
    }

    /// <summary>
    /// テキストを解放する.
    /// </summary>
    public override void Unload()
    {
      base.Unload();

      f_textList = null;
    }
  }
}
