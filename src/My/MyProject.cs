/*
 * Holds one Visual Basic Computer object, created once with the type, and hands it out through a
 * read-only static property.
 */
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic.Devices;

namespace VT_TE_Function.My
{
    [StandardModule]
    internal sealed class MyProject
    {
        private static readonly Computer m_Computer = new Computer();

        internal static Computer Computer
        {
            get
            {
                return m_Computer;
            }
        }
    }
}
