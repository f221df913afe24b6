using System.Xml.Serialization;
using Brimera.Objects;

namespace Brimera.Objects
{
}
