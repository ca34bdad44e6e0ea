/*
 * Stand-in for the metadata server, which is not on these machines: the XMLSelect search
 * language that MetadataRepository filters objects with.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace SASOMI
{
    /// <summary>
    /// Turns an XMLSelect search into a test on stored objects, by recursive descent:
    /// <code>
    /// select  := '*' group group*                    (the groups are ANDed)
    /// group   := '[' or ']'
    /// or      := and ('or' and)*
    /// and     := primary ('and' primary)*
    /// primary := '(' or ')' | '@' name ('=' | '=:') quoted | step
    /// step    := association '/' type group? ('/' step)?
    /// </code>
    /// '=' is equality and '=:' begins-with, both case-sensitive; a missing attribute is empty.
    /// A step such as ParentTree/Tree[...] holds when an associated object of that type passes
    /// the group and the rest of the chain, which continues from that object.
    /// </summary>
    internal sealed class SearchFilter
    {
        private readonly string _text;
        private int _position;

        private SearchFilter(string text) => _text = text;

        /// <summary>Parses a search that starts with '*', as in XMLSelect.</summary>
        public static Func<XElement, bool> ParseSelect(string search)
        {
            var parser = new SearchFilter(search);
            parser.Expect("*");
            Func<XElement, bool> test = parser.ParseGroup();
            while (parser.Peek("["))
            {
                Func<XElement, bool> before = test, next = parser.ParseGroup();
                test = e => before(e) && next(e);
            }
            parser.ExpectEnd();
            return test;
        }

        /// <summary>Parses the content of one bracketed condition, as in an association's search.</summary>
        public static Func<XElement, bool> ParseCondition(string search)
        {
            var parser = new SearchFilter(search);
            Func<XElement, bool> test = parser.ParseOr();
            parser.ExpectEnd();
            return test;
        }

        private Func<XElement, bool> ParseGroup()
        {
            Expect("[");
            Func<XElement, bool> test = ParseOr();
            Expect("]");
            return test;
        }

        private Func<XElement, bool> ParseOr()
        {
            Func<XElement, bool> test = ParseAnd();
            while (Accept("or", isWord: true))
            {
                Func<XElement, bool> left = test, right = ParseAnd();
                test = e => left(e) || right(e);
            }
            return test;
        }

        private Func<XElement, bool> ParseAnd()
        {
            Func<XElement, bool> test = ParsePrimary();
            while (Accept("and", isWord: true))
            {
                Func<XElement, bool> left = test, right = ParsePrimary();
                test = e => left(e) && right(e);
            }
            return test;
        }

        private Func<XElement, bool> ParsePrimary()
        {
            if (Accept("("))
            {
                Func<XElement, bool> inner = ParseOr();
                Expect(")");
                return inner;
            }
            if (Accept("@"))
            {
                string attribute = ReadName();
                bool beginsWith = Accept("=:");
                if (!beginsWith)
                {
                    Expect("=");
                }
                string value = ReadQuoted();
                return e =>
                {
                    string actual = (string)e.Attribute(attribute) ?? "";
                    return beginsWith ? actual.StartsWith(value, StringComparison.Ordinal) : actual == value;
                };
            }
            return ParseStep();
        }

        private Func<XElement, bool> ParseStep()
        {
            string association = ReadName();
            Expect("/");
            string type = ReadName();
            Func<XElement, bool> test = Peek("[") ? ParseGroup() : (_ => true);
            Func<XElement, bool> rest = Accept("/") ? ParseStep() : (_ => true);
            return e => MetadataRepository.Related(e, association)
                                          .Any(r => r.Name.LocalName == type && test(r) && rest(r));
        }

        private string ReadName()
        {
            SkipSpaces();
            int start = _position;
            while (_position < _text.Length && (char.IsLetterOrDigit(_text[_position]) || _text[_position] == '_'))
            {
                _position++;
            }
            return _position > start ? _text.Substring(start, _position - start) : throw Error("a name");
        }

        private string ReadQuoted()
        {
            Expect("'");
            int end = _text.IndexOf('\'', _position);
            if (end < 0)
            {
                throw Error("a closing quote");
            }
            string value = _text.Substring(_position, end - _position);
            _position = end + 1;
            return value;
        }

        private bool Peek(string token)
        {
            SkipSpaces();
            return _text.Length - _position >= token.Length
                   && string.CompareOrdinal(_text, _position, token, 0, token.Length) == 0;
        }

        /// <summary>Consumes the token if it comes next; a word must also not run on into a name.</summary>
        private bool Accept(string token, bool isWord = false)
        {
            bool found = Peek(token);
            int end = _position + token.Length;
            found = found && !(isWord && end < _text.Length && char.IsLetterOrDigit(_text[end]));
            if (found)
            {
                _position = end;
            }
            return found;
        }

        private void Expect(string token)
        {
            if (!Accept(token))
            {
                throw Error("'" + token + "'");
            }
        }

        private void ExpectEnd()
        {
            SkipSpaces();
            if (_position < _text.Length)
            {
                throw Error("the end");
            }
        }

        private void SkipSpaces()
        {
            while (_position < _text.Length && char.IsWhiteSpace(_text[_position]))
            {
                _position++;
            }
        }

        private FormatException Error(string expected) =>
            new FormatException($"Search \"{_text}\": expected {expected} at position {_position}.");
    }
}
