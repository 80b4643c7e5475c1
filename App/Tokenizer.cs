/*
 * Splits the characters from a PushbackReader into statement tokens, one at a time. The
 * constructor reads the first token, and each Advance replaces Current with the next one after
 * skipping whitespace and comments. The first character picks the reader: operators give
 * BareStatement kinds, digits a ValueStatement, and letters, '_' or '#' a keyword or
 * TextStatement. A double quote gives a LiteralStatement, and a single-quoted character a one-byte
 * ValueStatement. Lookahead that belongs to the next token is handed back with Unread, so the
 * reader's pushback stack is state shared by all the helpers.
 */
using System;
using System.Collections.Generic;

namespace App
{
    public class Tokenizer
    {
        /// <summary>
        /// Used only by SkipUntil, to log skipped comment text at debug level.
        /// </summary>
        private readonly GARDEZO.Core.Common.Logger.ILogger _logger;

        private VfsStatement _current;
        private readonly PushbackReader _reader;

        /// <summary>
        /// Maps identifier spellings to ErrorKind values; a word found here becomes a BareStatement
        /// of that kind instead of a TextStatement. Keys match case-sensitively, and since the
        /// initializer uses Add, two equal keys would throw when a Tokenizer is built.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, ErrorKind>
            _keywords =
                new System.Collections.Generic.Dictionary<string, ErrorKind>
                {
                    {
                        EncodedStrings.DecodeString(51408),
                        ErrorKind.ErrCode3
                    },
                    {
                        EncodedStrings.DecodeString(51423),
                        ErrorKind.ErrCode4
                    },
                    {
                        EncodedStrings.DecodeString(51438),
                        ErrorKind.ErrCode6
                    },
                    {
                        EncodedStrings.DecodeString(51447),
                        ErrorKind.ErrCode7
                    },
                    {
                        EncodedStrings.DecodeString(51458),
                        ErrorKind.ErrCode11
                    },
                    {
                        EncodedStrings.DecodeString(51469),
                        ErrorKind.ErrCode8
                    },
                    {
                        EncodedStrings.DecodeString(51474),
                        ErrorKind.ErrCode9
                    },
                    {
                        EncodedStrings.DecodeString(51483),
                        ErrorKind.ErrCode10
                    },
                    {
                        EncodedStrings.DecodeString(50327),
                        ErrorKind.ErrCode12
                    },
                    {
                        EncodedStrings.DecodeString(51494),
                        ErrorKind.ErrCode13
                    },
                    {
                        EncodedStrings.DecodeString(7019),
                        ErrorKind.ErrCode14
                    },
                    {
                        EncodedStrings.DecodeString(50318),
                        ErrorKind.ErrCode15
                    },
                    {
                        EncodedStrings.DecodeString(50336),
                        ErrorKind.ErrCode16
                    },
                    {
                        EncodedStrings.DecodeString(51513),
                        ErrorKind.ErrCode17
                    },
                    {
                        EncodedStrings.DecodeString(7150),
                        ErrorKind.ErrCode18
                    },
                    {
                        EncodedStrings.DecodeString(51534),
                        ErrorKind.ErrCode19
                    }
                };

        /// <summary>
        /// Advance runs here, so Current already holds the first token when construction returns,
        /// read from wherever the reader currently stands.
        /// </summary>
        public Tokenizer(PushbackReader reader,
                                                 GARDEZO.Core.Common.Logger.ILogger logger)
        {
            _logger = logger;
            _reader = reader;
            Advance();
        }

        public VfsStatement Current
        {
            get { return _current; }
        }

        /// <summary>
        /// Returns null for any character that is not a listed operator, which Advance takes as the
        /// cue to try numbers, identifiers and literals.
        /// </summary>
        private VfsStatement ReadOperator(char ch)
        {
            switch (ch)
            {
                case '(':
                    return new BareStatement(
                        ErrorKind.ErrCode40);
                case ')':
                    return new BareStatement(
                        ErrorKind.ErrCode41);
                case '{':
                    return new BareStatement(
                        ErrorKind.ErrCode29);
                case '}':
                    return new BareStatement(
                        ErrorKind.ErrCode30);
                case '+':
                    return new BareStatement(
                        ErrorKind.ErrCode31);
                case '-':
                    return new BareStatement(
                        ErrorKind.ErrCode32);
                case '*':
                    return new BareStatement(
                        ErrorKind.ErrCode33);
                case ';':
                    return new BareStatement(
                        ErrorKind.ErrCode2);
                case ',':
                    return new BareStatement(
                        ErrorKind.ErrCode26);
                case '.':
                    return new BareStatement(
                        ErrorKind.ErrCode25);
                case '=':
                    // One character of lookahead decides between a one- and a two-character
                    // operator. If it does not complete the pair it is pushed back for the next
                    // token, and at end of input the single-character kind is returned.
                    char next;
                    if (_reader.TryRead(out next))
                    {
                        if (next == '=')
                        {
                            return new BareStatement(
                                ErrorKind.ErrCode34);
                        }
                        _reader.Unread(next);
                        return new BareStatement(
                            ErrorKind.ErrCode5);
                    }
                    return new BareStatement(
                        ErrorKind.ErrCode5);
                case '<':
                    if (_reader.TryRead(out next))
                    {
                        if (next == '=')
                        {
                            return new BareStatement(
                                ErrorKind.ErrCode37);
                        }
                        _reader.Unread(next);
                        return new BareStatement(
                            ErrorKind.ErrCode36);
                    }
                    return new BareStatement(
                        ErrorKind.ErrCode36);
                case '>':
                    if (_reader.TryRead(out next))
                    {
                        if (next == '=')
                        {
                            return new BareStatement(
                                ErrorKind.ErrCode39);
                        }
                        _reader.Unread(next);
                        return new BareStatement(
                            ErrorKind.ErrCode38);
                    }
                    return new BareStatement(
                        ErrorKind.ErrCode38);
                // A '!' not followed by '=' gives ErrCode43, the same kind Advance gives a
                // character no reader accepts.
                case '!':
                    if (_reader.TryRead(out next))
                    {
                        if (next == '=')
                        {
                            return new BareStatement(
                                ErrorKind.ErrCode35);
                        }
                        _reader.Unread(next);
                        return new BareStatement(
                            ErrorKind.ErrCode43);
                    }
                    return new BareStatement(
                        ErrorKind.ErrCode43);
            }
            return null;
        }

        /// <summary>
        /// Reads a non-negative integer and picks its byte size. Any leading digit other than '0'
        /// means decimal, while a leading '0' means hexadecimal whether or not an 'x' follows, so
        /// "0x1F" and "01F" both give 31 and "010" gives 16.
        /// </summary>
        private VfsStatement ReadNumber(char ch)
        {
            int size = 1;
            bool hasSuffix = false;
            int value = 0;

            if (ch != '0')
            {
                value = ch - '0';
                // The result of TryRead is ignored here: at end of input ch becomes '\0', which
                // ends the digit loop and is later pushed back by the default branch.
                _reader.TryRead(out ch);

                while (char.IsDigit(ch))
                {
                    value = 10 * value + (ch - '0');
                    _reader.TryRead(out ch);
                }
            }
            else
            {
                char prefix;

                // The character after '0' is consumed only if it is 'x' or 'X'. Otherwise it is
                // pushed back and reread as the first hex digit or the terminator, so "0;" gives 0
                // and leaves ';' for the next token.
                _reader.TryRead(out prefix);
                if (char.ToLower(prefix) != 'x')
                {
                    _reader.Unread(prefix);
                }

                _reader.TryRead(out ch);
                while(true)
                {
                    // Lower-casing makes 'A' to 'F' count like 'a' to 'f'. The first non-hex
                    // character ends the loop and stays in ch for the suffix check.
                    int digit = char.ToLower(ch);
                    if (digit >= '0' && digit <= '9')
                    {
                        value = 16 * value + digit - '0';
                    }
                    else if (digit >= 'a' && digit <= 'f')
                    {
                        value = 16 * value + digit - 'a' + 10;
                    }
                    else
                    {
                        break;
                    }
                    if (!_reader.TryRead(out ch))
                    {
                        break;
                    }
                }
            }

            switch (char.ToUpper(ch))
            {
                case 'L':
                    size = 4;
                    hasSuffix = true;
                    break;
                case 'W':
                case 'I':
                    size = 2;
                    hasSuffix = true;
                    break;
                default:
                    _reader.Unread(ch);
                    break;
            }

            // Without a suffix, the size is the smallest of 1, 2 or 4 bytes that holds the value:
            // 255 gives 1, 300 gives 2 and 70000 gives 4.
            if (!hasSuffix)
            {
                if (value > 65535)
                {
                    size = 4;
                }
                else if (value > 255)
                {
                    size = 2;
                }
            }

            return new ValueStatement(value, size);
        }

        /// <summary>
        /// The opening quote is passed in and ignored. Characters are collected up to the next
        /// double quote, which is consumed and dropped; no escape is recognised, and unterminated
        /// input returns the text read so far.
        /// </summary>
        private VfsStatement ReadString(char ch)
        {
            string text = string.Empty;

            bool hasMore = _reader.TryRead(out ch);
            while (hasMore && ch != '"')
            {
                text += ch.ToString();
                hasMore = _reader.TryRead(out ch);
            }
            return new LiteralStatement(text);
        }


        /// <summary>
        /// Accepts exactly one character between single quotes. Both following characters are
        /// consumed even when the second is not a quote, and in that case null is returned.
        /// </summary>
        private VfsStatement ReadChar(char ch)
        {
            char value;
            char closing;

            if (ch != '\'')
                return null;
            _reader.TryRead(out value);
            _reader.TryRead(out closing);
            if (closing != '\'')
                return null;
            return new CharStatement(value);
        }

        private VfsStatement LookupKeyword(string word)
        {
            if (!_keywords.ContainsKey(word))
                return null;
            return new BareStatement(_keywords[word]);
        }

        private VfsStatement ReadIdentifier(char ch)
        {
            string word = string.Empty;

            // A leading '#' starts an identifier but is not kept, so "#abc" and "abc" are looked
            // up as the same word.
            if (ch != '#')
            {
                word += ch.ToString();
            }
            _reader.TryRead(out ch);
            while (char.IsDigit(ch) || (char.IsLetter(ch) || ch == '_'))
            {
                word += ch.ToString();
                _reader.TryRead(out ch);
            }

            // The character that ended the word goes back for the next token; at end of input that
            // is '\0'.
            _reader.Unread(ch);
            return LookupKeyword(word) ?? new TextStatement(word);
        }

        /// <summary>
        /// Consumes characters up to and including the first occurrence of terminator, or to the
        /// end of input if it never appears, then logs everything skipped.
        /// </summary>
        private void SkipUntil(string terminator)
        {
            string skipped = string.Empty;
            char ch;

            while (_reader.TryRead(out ch))
            {
                skipped += ch.ToString();
                if (skipped.EndsWith(terminator))
                    break;
            }
            _logger.DebugWithFormat(EncodedStrings.DecodeString(51380), new object[]{
                skipped});
        }

        public void Advance()
        {
            char ch;

            _current = null;
            do
            {
                _reader.TryRead(out ch);
                // Only '/' followed by '/' or '*' opens a comment. Setting ch to a space keeps the
                // loop going, so any mix of comments and whitespace is skipped before the token
                // starts.
                if (ch == '/')
                {
                    char next;
                    _reader.TryRead(out next);
                    if (next == '/')
                    {
                        SkipUntil(EncodedStrings.DecodeString(51405));
                        ch = ' ';
                    }
                    else if (next == '*')
                    {
                        SkipUntil(EncodedStrings.DecodeString(51044));
                        ch = ' ';
                    }
                }
            } while (char.IsWhiteSpace(ch));

            // Operators are tried first, so '-' always becomes its own ErrCode32 token and a
            // negative number arrives as two tokens.
            _current = ReadOperator(ch);
            if (_current == null)
            {
                if (char.IsDigit(ch))
                {
                    _current = ReadNumber(ch);
                    return;
                }
                if (char.IsLetter(ch) || ch == '_' || ch == '#')
                {
                    _current = ReadIdentifier(ch);
                    return;
                }
                if (ch == '"')
                {
                    _current = ReadString(ch);
                    return;
                }
                // A well-formed character literal becomes a one-byte ValueStatement holding the
                // character's code. A malformed one leaves Current null, the only case in which
                // Advance ends with no token.
                if (ch == '\'')
                {
                    _current = ReadChar(ch);
                    CharStatement charStatement = _current as CharStatement;
                    if (charStatement != null)
                    {
                        _current = new ValueStatement(charStatement.Character, 1);
                        return;
                    }
                }
                else
                {
                    // Any other character becomes an ErrCode43 token, including the '\0' that
                    // TryRead gives at end of input, so reading past the end keeps yielding this
                    // kind.
                    _current = new BareStatement(
                        ErrorKind.ErrCode43);
                }
            }
        }
    }
}
