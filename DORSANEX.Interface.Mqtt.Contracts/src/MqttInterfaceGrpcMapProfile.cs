/*
 * Defines AutoMapper maps between the MQTT interface DTO types and their gRPC message
 * counterparts. The configuration and protocol-version maps run in both directions, and the enum
 * values are paired by member name. Connection, authentication and TLS settings go through the
 * inheritance mapping helper, which ties each oneof case property to one DTO subtype.
 */
using System.Linq.Expressions;
using AutoMapper;
using AutoMapper.Extensions.EnumMapping;
using DORSANEX.Interface.Mqtt.Contracts.Dto;
using DORSANEX.Interface.Mqtt.Contracts.Grpc;
using Lanlafen.DORSANEX.Common;

namespace DORSANEX.Interface.Mqtt.Contracts;

public class MqttInterfaceGrpcMapProfile : Profile
{
	public MqttInterfaceGrpcMapProfile()
	{
		CreateMap<Dto.MqttInterfaceConfiguration, Grpc.MqttInterfaceConfiguration>()
			.ReverseMap();
		// MapByName converts each value to the target member with the same name, so renaming a
		// member on either side breaks the pairing for that value.
		CreateMap<MqttProtocolVersion, MqttProtocolVersionEnum>().ConvertUsingEnumMapping(x => { x.MapByName(); })
			.ReverseMap();

		this.CreateMapWithInheritance<MqttConnection, MqttConnectionOneOf>(null)
			.MapInheritorProperty(x => x.From(s => s.Tcp)
				.To<Dto.MqttTcpConnection>());

		this.CreateMapWithInheritance<MqttAuthentication, MqttAuthenticationOneOf>(null)
			.MapInheritorProperty(x => x.From(s => s.Anonymous)
				.To<Dto.MqttAnonymousCredentials>())
			.MapInheritorProperty(x => x.From(s => s.Credentials)
				.To<Dto.MqttUserNameAndPasswordCredentials>());

		this.CreateMapWithInheritance<MqttTls, MqttTlsOneOf>(null)
			.MapInheritorProperty(x => x.From(s => s.CertificateTls)
				.To<Dto.MqttCertificateTls>())
			.MapInheritorProperty(x => x.From(s => s.NoTls)
				.To<Dto.MqttNoTls>());
	}
}
