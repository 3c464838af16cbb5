/*
 * Turns an HTML string into a flat array of HTMLBlock objects: headings, paragraph pieces, image
 * captions and images. Parse first puts each closing tag and each image tag at the end of a line
 * of its own, then handles every line alone. An image line becomes an HTMLImage filled from
 * ParseAttributes; any other line has its markup rewritten, stripped and decoded into text blocks.
 * StringToSub and StringToSup map subscript and superscript contents through parallel constant
 * tables.
 */
using UnityEngine;
using System.Collections.Generic;
using Boo.Lang;
using RenderSharp;
using UnityScript.Lang;

/// <summary>
/// <para>Class for representing an HTML parser.</para>
/// <remarks>Use this object to solve HTML strings
/// and convert them to arrays of structured HTMLBlock
/// objects.</remarks>
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Utils/HTML")]
public class kHTML : kAsset {

	/// <summary>
	/// <para>Parses the specified HTML string.</para>
	/// </summary>
	/// <param name="html">The HTML String to be parsed.</param>
	/// <param name="isRTL">The flag that determines whether or not the HTML string should
  /// be considered and Right-To-Left oriented string.</param>
  /// <seealso cref='kDebug'/>
  /// <seealso cref='kConstants'/>
  /// <seealso cref='kConverter'/>
  public static HTMLBlock[] Parse(string html, bool isRTL) {
  	// Each block is appended by building a new array, and an empty or tag-only input returns this
  	// empty array.
  	HTMLBlock[] blocks = new HTMLBlock[] {};

		string htmlString = html;
		int i = 0;
		int j = 0;
		string[] lines;
		string line = string.Empty;
		Dictionary<string, string> attributes = null;
		
		// The newline after each closing tag ends the line there, so text after a block on the
		// same source line becomes a separate block.
		for (i=0; i<kConstants.HTML_CLOSING_TAGS.Length; i++)
			htmlString = htmlString.Replace(kConstants.HTML_CLOSING_TAGS[i],
       kConstants.HTML_CLOSING_TAGS[i] + kConstants.NEWLINE);
		// An image tag is put on a line of its own as well, so the text before and after it on
		// the same line is kept as text blocks around the image.
		htmlString = System.Text.RegularExpressions.Regex.Replace(htmlString, "<img[^>\n]*>?",
		       kConstants.NEWLINE + "$0" + kConstants.NEWLINE);

  	lines = htmlString.Split(new char[] { kConstants.NEWLINE[0] });

	  for (i=0; i<lines.Length; i++) {
  		line = lines[i].Trim();
  		
  		// A line holding "<img" yields only an image block, and any other text on that line is not
  		// kept.
  		int imgTagBegin = line.IndexOf("<img");
      if (imgTagBegin > -1) {
	  		// The tag ends at the first ">" after "<img", or at the line's end when there is none.
	  		int imgTagEnd = line.IndexOf(">", imgTagBegin);
	  		string tag = line.Substring(imgTagBegin, (imgTagEnd > -1 ? imgTagEnd : line.Length) - imgTagBegin);
				HTMLImage image = new HTMLImage();
				
				attributes = ParseAttributes(tag);
				
				if (attributes.ContainsKey("src"))
					 image.src = attributes["src"];
				
				if (attributes.ContainsKey("width")) {
					// A width or height that fails to parse is ignored and stays 0.
					try { image.width = UnityBuiltins.parseInt(attributes["width"]); }
					catch (System.Exception ex) {}
				}

				if (attributes.ContainsKey("height")) {
					try { image.height = UnityBuiltins.parseInt(attributes["height"]); }
					catch (System.Exception ex) {}
				}
	  		
  			blocks = (HTMLBlock[])Boo.Lang.Runtime.RuntimeServices
				     .AddArrays(typeof(HTMLBlock), blocks, new HTMLBlock[]{image as HTMLBlock});
      	
      } else {
	  		// Tags listed in HTML_TAGS become their HTML_UNITY_TAGS counterparts here, and the
	  		// loop after the tag strip rewrites those counterparts back into angle-bracket form.
	  		for (j=0; j<kConstants.HTML_TAGS.Length; j++)
  				line = line.Replace(kConstants.HTML_TAGS[j],
  				                    kConstants.HTML_UNITY_TAGS[j]);

			  // Each <br />, in any case and with one optional space on either side, becomes "\n".
			  line = System.Text.RegularExpressions.Regex.Replace(line,
			  			 "[ ]?<br />[ ]?", "\n",
			         System.Text.RegularExpressions.RegexOptions.IgnoreCase);

				// Subscript contents made of digits, '+', '-' or '|' are converted one character
				// at a time, and the whole match is replaced, tags included.
				System.Text.RegularExpressions.MatchCollection subs =
				       System.Text.RegularExpressions.Regex.Matches(line, "<sub>[0-9|+|-]+</sub>");
				
				for (j=0; j<subs.Count; j++) {
					string s = subs[j].Value;
					string r = StringToSub(s.Replace("<sub>", string.Empty)
					                        .Replace("</sub>", string.Empty));
					line = line.Replace(s, r);
				}

				System.Text.RegularExpressions.MatchCollection sups =
				       System.Text.RegularExpressions.Regex.Matches(line, "<sup>[0-9|+|-]+</sup>");
				
				for (j=0; j<sups.Count; j++) {
					string s = sups[j].Value;
					string r = StringToSup(s.Replace("<sup>", string.Empty)
					                        .Replace("</sup>", string.Empty));
					line = line.Replace(s, r);
				}

				// Only a line starting with <h1> to <h4> is a heading. The level is the digit at
				// index 2, so "<h3>Intro</h3>" gives level 3.
				bool isHTag = System.Text.RegularExpressions.Regex.IsMatch(line, "^<h[1-4]>");
				int hLevel = 0;
				
				if (isHTag) {
  				try { hLevel = UnityBuiltins.parseInt(line.Substring(2, 1)); }
  				catch (System.Exception ex) { hLevel = 0; }
				}
			
			  bool isImageCaption = false;
			  // A line is a caption when its "<p" tag has a class attribute exactly equal to
			  // "lex-kep".
			  int pTagBegin = line.IndexOf("<p");

			  if (pTagBegin > -1) {
					// The closing bracket is searched from the start of the paragraph tag, so an
					// earlier '>' on the line is skipped; without one the tag runs to the line's end.
					int pTagEnd = line.IndexOf(">", pTagBegin);
					string tag = line.Substring(pTagBegin, (pTagEnd > -1 ? pTagEnd : line.Length) - pTagBegin);
			    attributes = ParseAttributes(tag);
					isImageCaption = attributes.ContainsKey("class") &&
					       (attributes["class"] == "lex-kep");
				}
				
				line = System.Text.RegularExpressions.Regex.Replace(line, "<(.*?)>",
				       string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				       
	  		// Each HTML_UNITY_TAGS entry in the line is replaced by the same text with '[' and ']'
	  		// turned into '<' and '>'.
	  		for (j=0; j<kConstants.HTML_UNITY_TAGS.Length; j++) {
  				string htmlTag = kConstants.HTML_UNITY_TAGS[j].Replace("[", "<")
  				                                           .Replace("]", ">");
  				line = line.Replace(kConstants.HTML_UNITY_TAGS[j], htmlTag);
  			}

	  		line = kConverter.RecoupMissingTags(line.Trim());
  			// A line left empty after stripping yields no block. Entities are decoded only after
  			// the strip, so characters they produce are not removed by it.
  			if (line != string.Empty) {
  				line = kConverter.HTMLEntitiesToChar(line);
  				
  				// A heading is checked first, so a heading line never becomes a caption, even with
  				// the caption class.
  				if (isHTag) {
	  				HTMLHeading h = new HTMLHeading();
  					h.text = line;
  					h.level = hLevel;
  					blocks = (HTMLBlock[])Boo.Lang.Runtime.RuntimeServices
				         .AddArrays(typeof(HTMLBlock), blocks, new HTMLBlock[]{h as HTMLBlock});
  	      } else if (isImageCaption)    {
	  				HTMLImageCaption caption = new HTMLImageCaption();
  					caption.text = line;
  					blocks = (HTMLBlock[])Boo.Lang.Runtime.RuntimeServices
				         .AddArrays(typeof(HTMLBlock), blocks, new HTMLBlock[]{caption as HTMLBlock});
      	      } else    {
  					// Pieces are typed by position. Three pieces get ParagraphBegin,
  					// ParagraphMiddle and ParagraphEnd, and a single piece gets Paragraph. An
  					// empty piece still yields a block.
  					string[] paragraphs = line.Split(new char[] { kConstants.NEWLINE[0] });
  					for (j=0; j<paragraphs.Length; j++) {
	  					HTMLText p = new HTMLText();
  						p.text = paragraphs[j].Trim();
  						if (paragraphs.Length > 1)
  							if (j == 0)
	  							p.type = HTMLTextType.ParagraphBegin;
  							else if (j == (paragraphs.Length - 1))
	  							p.type = HTMLTextType.ParagraphEnd;
	  						else
	  							p.type = HTMLTextType.ParagraphMiddle;
						else
	  						p.type = HTMLTextType.Paragraph;
	  					blocks = (HTMLBlock[])Boo.Lang.Runtime.RuntimeServices
				         .AddArrays(typeof(HTMLBlock), blocks, new HTMLBlock[]{p as HTMLBlock});
	      			}
  				}
      		}
      }

		}

		return blocks;
	}

	/// <summary>
	/// Reads each name="value" or name='value' pair in order. Given &lt;img src="a.png" width="40",
	/// it finds "=\"" at 8, takes the name after the space at 4 ("src"), and reads the value up to
	/// the next double quote ("a.png"). The search then resumes at that quote and yields width 40.
	/// A repeated name keeps its last value, and a tag with no quoted value gives an empty
	/// dictionary.
	/// </summary>
	private static Dictionary<string, string> ParseAttributes(string htmlTag) {
		Dictionary<string, string> attributes = new Dictionary<string, string>();
		
		int attributeValueBegin = 0;
		int attributeNameBegin = 0;
		int lastAttributeValueEnd = 0;
		
		while (true) {
			attributeValueBegin = htmlTag.IndexOf("=\"", lastAttributeValueEnd);
			if ((attributeValueBegin < 0) || 
			    (attributeValueBegin > htmlTag.Length)) {
				attributeValueBegin = htmlTag.IndexOf("='", lastAttributeValueEnd);
				if ((attributeValueBegin < 0) || 
				    (attributeValueBegin > htmlTag.Length))
					break;
			}
			
			// The name starts after the last space before the '='. With no space there, parsing
			// stops.
			attributeNameBegin = htmlTag.LastIndexOf(" ", attributeValueBegin);
			if ((attributeNameBegin < 0) || 
			    (attributeNameBegin > htmlTag.Length))
				break;
			attributeNameBegin++;
			
			string attributeName = htmlTag.Substring(attributeNameBegin,
			                                         attributeValueBegin - attributeNameBegin);
			
			attributeValueBegin += 2;
			// The value ends at the next double quote, or at a single quote when there is none.
			// With neither, that pair is dropped and parsing stops.
			lastAttributeValueEnd = htmlTag.IndexOf("\"", attributeValueBegin);
			if ((lastAttributeValueEnd < 0) || 
			    (lastAttributeValueEnd > htmlTag.Length)) {
				lastAttributeValueEnd = htmlTag.IndexOf("'", attributeValueBegin);
				if ((lastAttributeValueEnd < 0) || 
				    (lastAttributeValueEnd > htmlTag.Length))
					break;
			}
			
			int attributeLength = lastAttributeValueEnd - attributeValueBegin;
			
			attributes[attributeName] = htmlTag.Substring(attributeValueBegin, attributeLength);
		}
		
		return attributes;
	}

	private static string StringToSub(string s) {
		string r = string.Empty;
		
		for (int i=0; i<s.Length; i++)
			if (kConstants.HTML_CHARS.IndexOf(s[i]) > -1)
				r += CharToSub(s[i]);
			else
				r += s[i];

		return r;
	}

	private static string StringToSup(string s) {
		string r = string.Empty;
		
		for (int i=0; i<s.Length; i++)
			if (kConstants.HTML_CHARS.IndexOf(s[i]) > -1)
				r += CharToSup(s[i]);
			else
				r += s[i];
		
		return r;
	}

	/// <summary>
	/// HTML_CHARS is parallel to HTML_SUBS and HTML_SUPS: the character at index i maps to the
	/// entry at the same index. A character not found is returned unchanged.
	/// </summary>
	private static char CharToSub(char c) {
		for (int i=0; i<kConstants.HTML_CHARS.Length; i++)
			if (c == kConstants.HTML_CHARS[i]) {
				c = kConstants.HTML_SUBS[i];
				break;
			}

		return c;
	}

	private static char CharToSup(char c) {
		for (int i=0; i<kConstants.HTML_CHARS.Length; i++)
			if (c == kConstants.HTML_CHARS[i]) {
				c = kConstants.HTML_SUPS[i];
				break;
			}
		
		return c;
	}
	
  public override void Main() {
	}

}
