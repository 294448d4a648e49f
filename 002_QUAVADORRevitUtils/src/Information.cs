/*
 * Parses one text record into Name, GroupNum, ObjectNum and Length by finding the marker words
 * "GroupNum", "ObjectNum" and "Length" and cutting out the text between them. The constructor runs
 * the four parsers in turn on the same stored string. Any parser that cannot find its markers or
 * convert its piece sets IsRight to false and leaves its property at the default, while the others
 * still run, so callers should check IsRight before using the values.
 */
using System;
using Autodesk.Revit.DB.Mechanical;

namespace QUAVADOR.RevitUtils
{
    public class Information
    {
        private string _infor;

        public string Name { get; set; }

        public string GroupNum { get; set; }

        public string ObjectNum { get; set; }

        public double Length { get; set; }

        public bool IsRight { get; set; }

        public Information(string information)
        {
            _infor = information;
            // IsRight starts true and is only ever cleared, so one failed parser marks the whole
            // record as bad.
            IsRight = true;
            GetName();
            GetGroupNum();
            GetObjectNum();
            GetLength();
        }

        private void GetObjectNum()
        {
            string tempStr;
            // The +10 skips the 9-letter marker plus one separator, and endIndex - 1 drops the
            // separator before "Length"; if "Length" comes before "ObjectNum", the length is
            // negative, Substring throws and IsRight is cleared.
            var startIndex = _infor.IndexOf("ObjectNum", StringComparison.Ordinal);
            var endIndex = _infor.IndexOf("Length", StringComparison.Ordinal);
            if (startIndex == -1 || endIndex == -1)
            {
                IsRight = false;
            }
            else
            {
                try
                {
                    tempStr = _infor.Substring(startIndex + 10, endIndex - 1 - (startIndex + 10));
                    // The conversion only checks that the piece is an integer; ObjectNum keeps the
                    // string.
                    Convert.ToInt32(tempStr);
                }
                catch (Exception)
                {
                    IsRight = false;
                    return;
                }
                ObjectNum = tempStr;
            }
        }

        private void GetName()
        {
            string tempName;
            var endIndex = _infor.IndexOf("GroupNum", StringComparison.Ordinal);
            if (endIndex == -1)
            {
                IsRight = false;
            }
            else
            {
                try
                {
                    // The name starts at a fixed index 5, so the first five characters are always
                    // skipped. For "Name Pipe GroupNum 2 ObjectNum 7 Length 3.5", this gives
                    // "Pipe".
                    tempName = _infor.Substring(5, endIndex - 1 - 5);
                }
                catch (Exception)
                {
                    IsRight = false;
                    return;
                }
                Name = tempName;
            }
        }

        private void GetGroupNum()
        {
            string tempStr;
            var startIndex = _infor.IndexOf("GroupNum", StringComparison.Ordinal);
            var endIndex = _infor.IndexOf("ObjectNum", StringComparison.Ordinal);
            if (startIndex == -1 || endIndex == -1)
            {
                IsRight = false;
            }
            else
            {
                try
                {
                    // The +9 skips "GroupNum" and one separator; in the example above this yields
                    // "2".
                    tempStr = _infor.Substring(startIndex + 9, endIndex - 1 - (startIndex + 9));
                }
                catch (Exception)
                {
                    IsRight = false;
                    return;
                }
                GroupNum = tempStr;
            }
        }
        private void GetLength()
        {
            double temp;
            var startIndex = _infor.IndexOf("Length", StringComparison.Ordinal);
            if (startIndex == -1)
            {
                IsRight = false;
            }
            else
            {
                try
                {
                    // Everything after "Length" plus one separator is taken, so the length must be
                    // the last field.
                    var tempStr = _infor.Substring(startIndex + 7);
                     temp = Convert.ToDouble(tempStr);
                }
                catch (Exception)
                {
                    IsRight = false;
                    return;
                }
                Length = temp;
            }
        }
    }

}
