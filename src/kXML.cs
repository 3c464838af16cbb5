using UnityEngine;
using System;
using System.Linq;

[AddComponentMenu("Teltatix Assets NG/Service/Utils/XML")]
[Serializable]
public class kXML : kAsset {

	[System.NonSerialized]
	private static int[] lastNodeNumbers = new int[0];
	
	public static XMLNode Parse(string xml) {
	
		// We build the whole tree of tags into the "Master" xml node. We MUST ALWAYS return the same
		// Master node altered and we must NEVER double assign the master node
		int tagStart 	= 0;
		int tagEnd 		= 0;
	
		XMLNode masterNode 	= new XMLNode();
	
		XMLNode lastNode	= masterNode;

		// Closing tags move lastNode up one level; the master node has no parent, so a stray extra
		// closing tag leaves lastNode null and the next open tag throws.
		while(xml != null){
			tagStart = xml.IndexOf(kConstants.XML_TAG_START, tagEnd);
			// If the tag doesn't exist or it doesn't fit in our string then we're done
			//parsing:	
			if(tagStart < 0 || tagStart >= xml.Length) {
				break;
			}
			
			// tagStart now points one past the opening marker, so the substring below excludes it
			// and tag[0] is the slash on closing tags.
			tagStart 	+= 1; // After this, we're positioned on the "/" somewhere.
			
			tagEnd						= xml.IndexOf(kConstants.XML_TAG_END, tagStart);
			if(tagEnd < 0 || tagEnd >= xml.Length) {
				break;
			}
			
			int tagLength 		= tagEnd - tagStart;
			string tag			= xml.Substring(tagStart, tagLength); // Tag contains everything inside <> as well as the "/"
			
			
			if(tag[0] == kConstants.XML_SLASH) {
				lastNode = lastNode.parentNode;
				continue;
				
			}

			bool hasChildren	= true;
			
			// A trailing slash marks a self-closing tag: it is stripped before ParseTag and the
			// node never becomes lastNode.
			if(tag[tagLength - 1] == kConstants.XML_SLASH) {
				// This tag doesn't have a closing tag
				tag				= tag.Substring(0, tagLength-1);
				hasChildren		= false;
			}			
			

			XMLNode newNode					= ParseTag(tag);
			newNode.parentNode 				= lastNode;
			lastNode.children 				= lastNode.children.Concat(new XMLNode[] {newNode}).ToArray();
			
			if(hasChildren) {
				int nextTag 		= xml.IndexOf(kConstants.XML_TAG_START, tagEnd);
				if(nextTag >= 0 && nextTag < xml.Length) {
					// Only text up to the next tag of any kind is kept, so text after a nested
					// child is dropped. "\\n" is the two-character escape, turned into a real
					// newline.
					string textValue 			= xml.Substring(tagEnd + 1, nextTag - tagEnd - 1).Trim();
					// If there's a \n in there, newline carriage and tab must be converted:
					textValue 				= textValue.Replace("\\n", "\n");
					newNode.textValue		= kConverter.HTMLEntitiesToChar(kConverter.BBCodesToHTML(textValue));
				} else {
					newNode.textValue 		= string.Empty;
				}
				

				lastNode 					= newNode;
			}  else {
				// We don't do anything, the End of the parent is gonna handle this
				// Remember that the parent is ALWAYS the immediate node found
				// If there are two open tags without a /, then the last one is parent
				// and remains the lastNode reference by this lastNode.parentNode
			}			
		}

		return masterNode;
	}
	

	public static void BlendNodesChildren(XMLNode node, int count) {
		XMLNode tempNode = null;	
		for(int i = 0; i < count; i ++) {
			// Random.Range with ints excludes the upper bound, so indices stay in range; with no
			// children the loop would index an empty array.
			int a = UnityEngine.Random.Range(0, node.children.Length);
			int b = UnityEngine.Random.Range(0, node.children.Length);
			
			if(a != b) {
				tempNode = node.children[a];
				node.children[a] = node.children[b];
				node.children[b] = tempNode;
			}
		}

	}
	
	public static XMLNode GetRandomNodes(XMLNode baseNode, int count) {
		XMLNode retNode				= new XMLNode();
	
		if(count > baseNode.children.Length) {
			count = baseNode.children.Length;
		}

		int[] usedNumbers			= new int[0];
		for(int i = 0; i < count; i ++) {
			int currentValue = UnityEngine.Random.Range(0, baseNode.children.Length);
			// Always ends because count was clamped to the child count, so an unused index
			// remains.
			while(usedNumbers.Contains(currentValue)) {
				currentValue = UnityEngine.Random.Range(0, baseNode.children.Length);
			}
			
			retNode.children		= retNode.children.Concat(new XMLNode[] { baseNode.children[currentValue] }).ToArray();
			usedNumbers				= usedNumbers.Concat(new int[] { currentValue }).ToArray();
		}
		
		return retNode;
	}

	public static XMLNode GetRandomNodesNoRepeat(XMLNode baseNode, int count) {
		XMLNode retNode				= new XMLNode();
		int maxIterations			= 100;

		if(count > baseNode.children.Length) {
			count = baseNode.children.Length;
		}
		
	
		int[] usedNumbers				= new int[0];
		for(int i = 0; i < count; i ++) {
			int currentValue = UnityEngine.Random.Range(0, baseNode.children.Length);
			int iterations 		= 0; // <-- This certifies proper break functions
			// Avoids indices picked in the previous call; after 100 tries it gives up on that and
			// only avoids repeats within this call, so a list smaller than twice count still
			// finishes.
			while((usedNumbers.Contains(currentValue) || lastNodeNumbers.Contains(currentValue)) && iterations < maxIterations) {
				currentValue = UnityEngine.Random.Range(0, baseNode.children.Length);
				iterations++;

			}
			
			if(iterations >= maxIterations) {
				while(usedNumbers.Contains(currentValue)) {
					currentValue = UnityEngine.Random.Range(0, baseNode.children.Length);
				}
			}

			retNode.children		= retNode.children.Concat(new XMLNode[] { baseNode.children[currentValue] }).ToArray();
			usedNumbers				= usedNumbers.Concat(new int[] { currentValue }).ToArray();
		}

		// The picks are remembered across calls until OnLanguageChanged clears them, even if the
		// next call uses a different base node.
		lastNodeNumbers			= usedNumbers;		
		return retNode;
	}

	public static void ClearLastNodeNumbers() {
		lastNodeNumbers = new int[0];
	}
	
	private static XMLNode ParseTag(string xmlTag) {
		// Here, xml string is encased in <>, we then parse the tagName and goto attributes:
		XMLNode newNode = new XMLNode();
	
		int spaceIndex = xmlTag.IndexOf(kConstants.XML_SPACE, 0);
		if(spaceIndex < 0) {
			newNode.tagName = xmlTag;
			return newNode;
		}
		
		string buildTag = xmlTag.Substring(0, spaceIndex);
		newNode.tagName	= buildTag;
		
		// The leading space is kept so the first attribute name can be found by LastIndexOf on a
		// space.
		string xmlAttributes		= xmlTag.Substring(spaceIndex, xmlTag.Length - spaceIndex);

		return ParseAttributes(xmlAttributes, newNode);
	}

	private static XMLNode ParseAttributes(string xmlTag, XMLNode node) {
		int quote1Ref	= 0;
		int quote2Ref	= 0;
		
		int tagNameStart		= 0;
		int tagNameEnd			= 0;
		
		
		// This loop will go through the entire string:
		while(true) {			
			quote1Ref = xmlTag.IndexOf(kConstants.XML_BEGIN_QUOTE, tagNameStart);
			if(quote1Ref < 0 || quote1Ref > xmlTag.Length) {
				break;
			}
			
			// The attribute name runs from the last space before the quote up to the quote, so
			// names must be preceded by a space.
			tagNameEnd = xmlTag.LastIndexOf(kConstants.XML_SPACE, quote1Ref);
			if(tagNameEnd < 0 || tagNameEnd > xmlTag.Length) {
				break;
			}
			
			tagNameEnd++; // Which is now the first character of the attribute name (Dodges the space)
			
			string attrname		= xmlTag.Substring(tagNameEnd, quote1Ref - tagNameEnd);
			
			// Skips two characters past the match, which assumes XML_BEGIN_QUOTE is two characters
			// long, the equals sign and opening quote.
			quote1Ref 			+= 2;
			
			quote2Ref				= xmlTag.IndexOf(kConstants.XML_QUOTE, quote1Ref);
			if(quote2Ref < 0 || quote2Ref > xmlTag.Length) {
				break;
			}
			// The next search starts at the closing quote, so the same quote is not matched again
			// as the next opening quote.
			tagNameStart			= quote2Ref;
			
			int attrLength			= quote2Ref - quote1Ref;
			
			string attrvalue	 	= xmlTag.Substring(quote1Ref, attrLength);
			
			attrvalue = attrvalue.Replace("\\n", "\n");
			
			node.attributes[attrname] 	      = kConverter.HTMLEntitiesToChar(kConverter.BBCodesToHTML(attrvalue));
			node.attributeNames				  = node.attributeNames.Concat(new string[] {attrname}).ToArray();
		}
		
		// Attribute values are decoded twice: first by kConverter, then by this standard
		// five-entity pass.
		node = ReplaceCharacterReferences(node);
		
		return node;
	}
	
	private static XMLNode ReplaceCharacterReferences(XMLNode node) {
		for(int i = 0; i < node.attributeNames.Length; i++)
			node.attributes[node.attributeNames[i]] = ReplaceCharacterReferences(node.attributes[node.attributeNames[i]]);
		return node;
	}
	
	private static string ReplaceCharacterReferences(string attribute) {
		attribute = attribute.Replace("&lt;", "<");
		attribute = attribute.Replace("&gt;", ">");
		attribute = attribute.Replace("&amp;", "&");
		attribute = attribute.Replace("&apos;", "'");
		attribute = attribute.Replace("&quot;", "\"");
		return attribute;
	}

	public override void OnLanguageChanged(object[] @params) {
	
		kXML.ClearLastNodeNumbers();
	}
}
