// UpsellController names this namespace in a using; nothing it calls belongs to it.
namespace Marvel.IAP
{
}
