// Evlelia.Utility 名前空間（SystemConfig.cs が using する）
namespace Evlelia.Utility
{
}
