/*
 * Keeps a name-to-type map of types assignable to Product and builds instances by name with
 * Activator.CreateInstance, so the map must be filled before CreateObject is called.
 */
using System.Collections.Generic;
using System;
using System.Reflection;

public class Factory<Product>
{
    private Dictionary<string, Type> map = new Dictionary<string, Type>();

    public void GenerateFromAssembly()
    {
        Type[] types = Assembly.GetAssembly(typeof(Product)).GetTypes();
        for (int i = 0; i < types.Length; i++)
        {
            Type type = types[i];
            if (typeof(Product).IsAssignableFrom(type) && type != typeof(Product))
            {
                // Keys are short type names, so two matching types with the same name make
                // Dictionary.Add throw.
                map.Add(type.Name, type);
            }
        }
    }

    public void RegisterProduct(string name, Type type)
    {
        map.Add(name, type);
    }

    public Product CreateObject(string productName, params object[] args)
    {
        return (Product)Activator.CreateInstance(map[productName], args);
    }
}
