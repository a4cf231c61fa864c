// Stand-in for AutoMapper: the static API of AutoMapper 4.x (Mapper.CreateMap / Mapper.Map), which the
// served AutoMapper versions (8.0.0 and later) no longer have. Own code: maps public properties by
// name, nested objects through the registered maps, collections element by element.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace AutoMapper
{
	public static class Mapper
	{
		private static readonly HashSet<Tuple<Type, Type>> mMaps = new HashSet<Tuple<Type, Type>>();

		public static void CreateMap<TSource, TDestination>()
		{
			lock (mMaps)
			{
				mMaps.Add(Tuple.Create(typeof(TSource), typeof(TDestination)));
			}
		}

		public static TDestination Map<TSource, TDestination>(TSource source)
		{
			if (!HasMap(typeof(TSource), typeof(TDestination)))
			{
				throw new InvalidOperationException(string.Format("Missing map from {0} to {1}. Create it with Mapper.CreateMap<{0}, {1}>().", typeof(TSource).Name, typeof(TDestination).Name));
			}

			return (TDestination)MapValue(source, typeof(TDestination));
		}

		private static bool HasMap(Type source, Type destination)
		{
			lock (mMaps)
			{
				return mMaps.Contains(Tuple.Create(source, destination));
			}
		}

		private static object MapValue(object value, Type destinationType)
		{
			if (value == null)
			{
				return destinationType.IsValueType ? Activator.CreateInstance(destinationType) : null;
			}

			Type sourceType = value.GetType();
			Type underlying = Nullable.GetUnderlyingType(destinationType) ?? destinationType;

			if (HasMap(sourceType, destinationType))
			{
				return MapObject(value, destinationType);
			}
			if (destinationType.IsAssignableFrom(sourceType))
			{
				return value;
			}
			if (underlying.IsEnum)
			{
				return value is string ? Enum.Parse(underlying, (string)value) : Enum.ToObject(underlying, Convert.ToInt64(value));
			}
			if (underlying == typeof(Guid))
			{
				return string.IsNullOrEmpty(value as string) && Nullable.GetUnderlyingType(destinationType) != null ? null : (object)Guid.Parse(value.ToString());
			}
			if (value is IEnumerable && !(value is string))
			{
				return MapCollection((IEnumerable)value, destinationType);
			}
			return Convert.ChangeType(value, underlying);
		}

		private static object MapCollection(IEnumerable source, Type destinationType)
		{
			Type elementType = destinationType.IsArray
				? destinationType.GetElementType()
				: destinationType.GetGenericArguments().FirstOrDefault() ?? typeof(object);
			IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
			foreach (object item in source)
			{
				list.Add(MapValue(item, elementType));
			}

			if (destinationType.IsArray)
			{
				Array array = Array.CreateInstance(elementType, list.Count);
				list.CopyTo(array, 0);
				return array;
			}
			return destinationType.IsAssignableFrom(list.GetType()) ? list : Activator.CreateInstance(destinationType, list);
		}

		private static object MapObject(object source, Type destinationType)
		{
			object destination = Activator.CreateInstance(destinationType);
			foreach (PropertyInfo target in destinationType.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite && p.GetIndexParameters().Length == 0))
			{
				PropertyInfo origin = source.GetType().GetProperty(target.Name, BindingFlags.Public | BindingFlags.Instance);
				if (origin != null && origin.CanRead && origin.GetIndexParameters().Length == 0)
				{
					target.SetValue(destination, MapValue(origin.GetValue(source, null), target.PropertyType), null);
				}
			}
			return destination;
		}
	}
}
