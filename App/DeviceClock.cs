/*
 * Converts a device parameter's raw byte buffer to and from DateTime, TimeSpan and text. For codes
 * 12 and 53 the buffer holds a 16-bit day count in bytes 0–1 and a 32-bit millisecond count in
 * bytes 2–5; for other codes it holds only the millisecond count in bytes 0–3. Reads call
 * Decompose, which fills the shared time fields from the buffer. Writes go through WriteTimeSpan,
 * which fills the buffer and returns it. Dates are stored as time elapsed since 1 January of
 * BaseYear, and _paramCode picks the layout, the parse path and the output shape.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace App
{
    public class DeviceClock
    {
        const int BaseYear = 1984;
        const int One = 1; // единица

        /// <summary>
        /// The caller's array is used directly, so reads and writes act on it; it needs at least 6
        /// bytes when HasDays is true and 4 otherwise.
        /// </summary>
        private readonly byte[] _value; // значение
        /// <summary>
        /// Codes 12, 52 and 53 are handled specially below; whether a code takes the timestamp
        /// paths is decided by DataCodec.IsTimestampType.
        /// </summary>
        private readonly ushort _paramCode; // доменный код параметра
        private readonly bool _littleEndian;

        // константы для подбора формат-строки
        const string DateFormat = "d.M.yyyy";
        const string TimeFormat = "H:mm";
        const char Separator = ' ';

        #region Индивидуальная временная часть
        /// <summary>
        /// Scratch fields that each Decompose call overwrites; ReadDateTime, ReadTimeSpan and
        /// FormatValue read them straight after it.
        /// </summary>
        int _month; // Месяц
        int _day; // День
        int _hour; // Час
        int _minute; // Минута
        int _second; // Секунда
        int _millisecond; // Миллисекунда
        int _year = BaseYear; // Год
        #endregion

        public DeviceClock( byte[] value, ushort paramCode, bool littleEndian ) {
            _value = value;
            _paramCode = paramCode;
            _littleEndian = littleEndian;

            // The buffer is reversed in place, so the caller's array is changed and every later
            // read and write on it assumes little-endian order; the write methods reverse it back
            // before they return the same array.
            if ( !_littleEndian )
                Array.Reverse( _value );
        }

        /// <summary>
        /// Assembles the count byte by byte with byte 0 or 2 as least significant. For codes
        /// without a day field it is the whole stored span, so it can exceed one day.
        /// </summary>
        private uint MillisecondsOfDay {
            get {
                if ( HasDays() )
                    return ( uint ) _value[ 5 ] << 24 | ( uint ) _value[ 4 ] << 16 | ( ushort ) ( _value[ 3 ] << 8 ) | _value[ 2 ];
                else
                    return ( uint ) _value[ 3 ] << 24 | ( uint ) _value[ 2 ] << 16 | ( ushort ) ( _value[ 1 ] << 8 ) | _value[ 0 ];
            }
            // Writes at the same offset the getter reads from.
            set {
                if ( HasDays() )
                    EndianBitConverter.WriteUInt32( _value, 2, value, true );
                else
                    EndianBitConverter.WriteUInt32( _value, 0, value, true );
            }
        }

        /// <summary>
        /// Codes without a day field read as zero days, and setting the value on them does nothing.
        /// </summary>
        private ushort Days {
            get {
                if ( HasDays() )
                    return ( ushort ) ( _value[ 1 ] << 8 | _value[ 0 ] );
                else
                    return 0;
            }
            set {
                if ( HasDays() )
                    EndianBitConverter.WriteUInt16( _value, 0, value, true );
            }
        }

        #region Convertors

        /// <summary>
        /// Конвертировать время в представление для дополнительных свойств
        /// </summary>
        public byte[] WriteTimeSpan( TimeSpan interval ) {

            if ( HasDays() ) {
                // Worked example: 1 day 2 h 30 min is 95,400,000 ms, giving Days = 1 and 9,000,000
                // ms. A negative interval or more than 65,535 days makes Convert.ToUInt16 throw
                // OverflowException.
                Days = Convert.ToUInt16( Math.Floor( interval.TotalMilliseconds / 86400000 ) );
                MillisecondsOfDay = Convert.ToUInt32( interval.TotalMilliseconds % 86400000 );
            }
            else {
                // Without a day field the whole span goes into the 32-bit millisecond count.
                MillisecondsOfDay = ( uint ) interval.TotalMilliseconds;
            }

            // Restores the caller's byte order, which the constructor changed.
            if ( !_littleEndian )
                Array.Reverse( _value );
            return _value;
        }

        /// <summary>
        /// Конвертировать дату-время в представление для значений
        /// </summary>
        public byte[] WriteDateTime( DateTime dateTime ) {
            DateTime baseDate = new DateTime( BaseYear, 1, 1, 0, 0, 0 );

            // For code 12, 4 Feb 1985 10:00 gives 400 days and 36,000,000 ms. Any code with no day
            // field keeps only the millisecond count.
            TimeSpan elapsed = dateTime - baseDate;
            return WriteTimeSpan( elapsed );
        }

        /// <summary>
        /// Конвертировать строковое значение в представление для значений
        /// </summary>
        public byte[] ParseToBytes( string value, string format ) {
            if ( !IsTimestampParameter() ) {
                // Variants are tried in list order, and the first one that parses exactly wins; if
                // none matches, the method returns null.
                foreach ( string variant in GetFormatVariants( format ) ) {
                    DateTime parsed;

                    if ( DateTime.TryParseExact( value, variant, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed ) ) {
                        // выставляем в дате только время
                        switch ( _paramCode ) {
                            case 52:
                                // Code 52 drops the date, so the stored span is only the time of
                                // day, under one day.
                                parsed = new DateTime( BaseYear, 1, 1, parsed.Hour, parsed.Minute, parsed.Second );
                                break;
                            default:
                                break;
                        }

                        return WriteDateTime( parsed );
                    }
                }

                return null;
            }
            else {
                // применяем сохранение в миллисекундах
                TimeSpan interval = TimeSpan.Zero;

                switch ( _paramCode ) {
                    case 53:
                        // Malformed text throws FormatException from Convert.ToInt32, or
                        // IndexOutOfRangeException when there are too few parts.
                        interval = ParseDaysSpan( value );
                        break;
                    default:
                        interval = ParseHoursSpan( value );
                        break;
                }
                return WriteTimeSpan( interval );
            }
        }

        /// <summary>
        /// Expects hours, minutes, seconds and milliseconds split by ':' or '.'. For "26:05:07.250"
        /// the result is 1 day 02:05:07.250, because TimeSpan lets hours pass 23.
        /// </summary>
        private TimeSpan ParseHoursSpan( string value ) {
            string[] parts = value.Split( new char[] { Convert.ToChar( ":" ), Convert.ToChar( "." ) } );

            int hours = Convert.ToInt32( parts[ 0 ].Trim( ' ' ) );
            int minutes = Convert.ToInt32( parts[ 1 ].Trim( ' ' ) );
            int seconds = Convert.ToInt32( parts[ 2 ].Trim( ' ' ) );
            int milliseconds = Convert.ToInt32( parts[ 3 ].Trim( ' ' ) );

            return new TimeSpan( 0, hours, minutes, seconds, milliseconds );
        }

        /// <summary>
        /// Splits on ':', space and '.', then reads day count at index 0 and time at indexes 2–5;
        /// index 1 is never read, so exactly one token or empty entry must sit between days and
        /// hours. For "5 - 01:02:03.004" the parts are "5", "-", "01", "02", "03", "004".
        /// </summary>
        private TimeSpan ParseDaysSpan( string value ) {
            string[] parts = value.Split( new char[] { Convert.ToChar( ":" ), Convert.ToChar( " " ), Convert.ToChar( "." ) } );

            int days = Convert.ToInt32( parts[ 0 ].Trim( ' ' ) );
            int hours = Convert.ToInt32( parts[ 2 ].Trim( ' ' ) );
            int minutes = Convert.ToInt32( parts[ 3 ].Trim( ' ' ) );
            int seconds = Convert.ToInt32( parts[ 4 ].Trim( ' ' ) );
            int milliseconds = Convert.ToInt32( parts[ 5 ].Trim( ' ' ) );

            return new TimeSpan( days, hours, minutes, seconds, milliseconds );
        }
        #endregion

        #region Operators

        private bool IsTimestampParameter() {
            return DataCodec.IsTimestampType( _paramCode );
        }

        #endregion

        #region Работа со значениями оперативных параметров графика
        /// <summary>
        /// Codes other than 12 leave the date at 1 Jan BaseYear. A stored span of more than a day
        /// gives _hour above 23, and then the DateTime constructor throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public DateTime ReadDateTime() {
            Decompose();

            // защита от неопределённых значений
            if ( _month == 0 ) _month = 1;
            // Decompose leaves _month at 0 for codes other than 12, and this line turns that into
            // January.
            if ( _day == 0 ) _day = 1; // выставляем уставку, если там ноль

            return new DateTime( _year, _month, _day, _hour, _minute, _second, _millisecond );
        }

        public TimeSpan ReadTimeSpan() {
            Decompose();

            // TimeSpan folds any _hour above 23 into extra days, so a 4-byte count of 26 hours
            // reads back as 1 day 2 hours.
            return new TimeSpan( ( int ) Days, _hour, _minute, _second, _millisecond );
        }

        public string FormatValue( string format ) {
            Decompose();

            DateTime dateTime;
            string formatString;

            // Non-timestamp codes are rendered as a date in the invariant culture, using the
            // pattern chosen by GetFormatString.
            if ( !IsTimestampParameter() ) {
                // защита от неопределённых значений
                if ( _month == 0 ) _month = 1;
                if ( _day == 0 ) _day = 1; // выставляем уставку, если там ноль

                dateTime = new DateTime( _year, _month, _day, _hour, _minute, _second, _millisecond );
                formatString = GetFormatString( format );
                return dateTime.ToString( formatString, CultureInfo.InvariantCulture );
            }

            TimeSpan interval = new TimeSpan( ( int ) Days, _hour, _minute, _second, _millisecond );
            switch ( _paramCode ) {
                // Code 53 passes days, hours, minutes, seconds and milliseconds as separate
                // arguments.
                case 53:
                    return String.Format( EncodedStrings.DecodeString( 69963 ), new object[] { interval.Days, interval.Hours, interval.Minutes, interval.Seconds, interval.Milliseconds } );
                default:
                    // Other codes fold days into the hour count, so 1 day 2 h is passed as 26.
                    return String.Format( EncodedStrings.DecodeString( 70036 ), new object[] { Convert.ToInt32( Math.Floor( interval.TotalHours ) ), interval.Minutes, interval.Seconds, interval.Milliseconds } );
            }
        }
        #endregion

        private void Decompose() {
            // Every field is reset on each call so that nothing from an earlier read carries over.
            _year = BaseYear;

            _month = 0;
            _day = 1;
            _hour = 0;
            _minute = 0;
            _second = 0;
            _millisecond = 0;

            uint milliseconds = this.MillisecondsOfDay;
            ushort days = this.Days;

            byte[] monthDays = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
            // вычислим год
            if ( _paramCode == 12 ) {
                // Takes away whole years while the remainder fills at least one year. For 400
                // days: 1984 is a leap year, so 366 leaves 34 and the year becomes 1985; 34 is
                // below 365, so the loop stops.
                while ( days > 0 ) {
                    if ( DateTime.IsLeapYear( _year ) ) {
                        if ( days < 366 )
                            break;
                        else
                            days -= 366;
                    }
                    else {
                        if ( days < 365 )
                            break;
                        else
                            days -= 365;
                    }
                    _year++;
                }

                if ( DateTime.IsLeapYear( _year ) )
                    monthDays[ 1 ] = 29;

                // Walks the months with _month as a zero-based index. For 34 days, January's 31
                // leaves 3 and February stops the loop, then _month++ gives 2 and _day becomes 4,
                // so 4 Feb 1985.
                while ( days + 1 > monthDays[ _month ] ) {
                    days -= monthDays[ _month ];
                    _month++;
                }
                _month++;

                _day += days;
                if ( _day == 0 ) _day = 1; // выставляем уставку, если там ноль
            }
            // вычислим время
            _hour = Convert.ToInt32( Math.Floor( milliseconds / 3600000.0 ) );
            // Each step takes away the part already turned into a field, so the next division only
            // sees the remainder.
            milliseconds -= Convert.ToUInt32( ( uint ) _hour * 3600000u );

            _minute = Convert.ToInt32( Math.Floor( ( double ) milliseconds / 60000 ) ); // вычислить минуты
            milliseconds -= Convert.ToUInt32( _minute * 60000 );

            _second = Convert.ToInt32( Math.Floor( ( double ) milliseconds / 1000 ) ); // вычислить секунды
            milliseconds -= Convert.ToUInt32( _second * 1000 );

            _millisecond = Convert.ToInt32( milliseconds ); // вычислить миллисекунды
        }

        #region Доменные конвертации

        /// <summary>
        /// Decides the 6-byte layout with a leading day count, used for codes 53 and 12; every
        /// other code uses the 4-byte layout.
        /// </summary>
        private bool HasDays() {
            if ( this._paramCode == 53 || this._paramCode == 12 )
                return true;
            return false;
        }

        /// <summary>
        /// Получить формат формата
        /// </summary>
        private string GetFormatString( string format ) {
            // The hash picks a case and the string comparison then confirms the match. A null
            // format, an unknown hash or a failed comparison falls back to the final return.
            if ( format != null )
                switch ( Fnv1aHash2.ComputeHash( format ) ) {
                    case 287011300:
                        if ( format == EncodedStrings.DecodeString( 69486 ) )
                            return String.Format( EncodedStrings.DecodeString( 69854 ), EncodedStrings.DecodeString( 69837 ), EncodedStrings.DecodeString( 69869 ) );
                        break;
                    case 443240183:
                        if ( format == EncodedStrings.DecodeString( 69523 ) )
                            return String.Format( EncodedStrings.DecodeString( 69935 ), EncodedStrings.DecodeString( 69869 ) );
                        break;
                    case 1218594599:
                        if ( format == EncodedStrings.DecodeString( 69516 ) )
                            return String.Format( EncodedStrings.DecodeString( 69922 ), EncodedStrings.DecodeString( 69869 ) );
                        break;
                    case 2213245134:
                        if ( format == EncodedStrings.DecodeString( 69511 ) )
                            return EncodedStrings.DecodeString( 69869 );
                        break;
                    case 2704538825:
                        if ( format == EncodedStrings.DecodeString( 69502 ) )
                            return String.Format( EncodedStrings.DecodeString( 69899 ), EncodedStrings.DecodeString( 69837 ), EncodedStrings.DecodeString( 69869 ) );
                        break;
                    case 2771649301:
                        if ( format == EncodedStrings.DecodeString( 69493 ) )
                            return String.Format( EncodedStrings.DecodeString( 69878 ), EncodedStrings.DecodeString( 69837 ), EncodedStrings.DecodeString( 69869 ) );
                        break;
                    case 3238785555:
                        if ( format == EncodedStrings.DecodeString( 45691 ) )
                            return EncodedStrings.DecodeString( 69837 );
                        break;
                }
            return EncodedStrings.DecodeString( 69837 );
        }

        /// <summary>
        /// Получить вариации формат формата
        /// </summary>
        private IList<string> GetFormatVariants( string format ) {
            // The full pattern always comes first; shorter variants with one or both removable
            // pieces taken out and trimmed follow. ParseToBytes stops at the first variant that
            // parses, so this order decides which parse is used.
            List<string> variants = new List<string>();
            string formatString = GetFormatString( format );

            variants.Add( formatString );
            // For this one format only the full pattern is offered.
            if ( format != EncodedStrings.DecodeString( 45691 ) ) {
                if ( formatString.Contains( EncodedStrings.DecodeString( 69956 ) ) )
                    variants.Add( formatString.Replace( EncodedStrings.DecodeString( 69956 ), "" ).Trim( ' ' ) );
                if ( formatString.Contains( EncodedStrings.DecodeString( 69837 ) ) )
                    variants.Add( formatString.Replace( EncodedStrings.DecodeString( 69837 ), "" ).Trim( ' ' ) );
                if ( formatString.Contains( EncodedStrings.DecodeString( 69956 ) ) ) {
                    if ( formatString.Contains( EncodedStrings.DecodeString( 69837 ) ) )
                        variants.Add( formatString.Replace( EncodedStrings.DecodeString( 69837 ), "" ).Replace( EncodedStrings.DecodeString( 69956 ), "" ).Trim( ' ' ) );
                }
            }
            return variants;
        }
        #endregion
    }
}
