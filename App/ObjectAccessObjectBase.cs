namespace App
{
}
